/// <summary>
/// Fixed string names for the start-up and message-dispatch notifications.
/// </summary>
public class NotiConst
{
	public const string START_UP = "StartUp";
	public const string DISPATCH_MESSAGE = "DispatchMessage";
}
