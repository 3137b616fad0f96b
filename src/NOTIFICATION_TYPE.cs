/// <summary>
/// Callers pass (int)NOTIFICATION_TYPE.X as the seconds argument of NotificationPanel.Show, so each
/// value is the number of seconds that kind of message stays on screen.
/// </summary>
public enum NOTIFICATION_TYPE
{
    ERROR = 3
}
