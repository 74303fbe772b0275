/// <summary>
/// Whether a broadcast expects a listener. REQUIRE_LISTENER is the default: a broadcast nobody
/// hears is reported as an error.
/// </summary>
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}
