/// <summary>
/// A daily notification: daysFromClosingApp days after the app closes, at hour:minutes.
/// </summary>
[System.Serializable]
public struct NotificationHour
{
    public int daysFromClosingApp;
    public int hour;
    public int minutes;
}
