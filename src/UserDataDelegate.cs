/// <summary>
/// User's save events: the data being written, loaded or purged.
/// </summary>
public delegate void UserDataDelegate(UserData data);
