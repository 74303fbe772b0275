/// <summary>
/// Two transaction kinds: Deposit is zero, the default, and Withdraw is one.
/// </summary>
public enum TransactionType
{
	Deposit,
	Withdraw,
}
