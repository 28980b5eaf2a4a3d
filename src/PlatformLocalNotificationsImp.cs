using System;
using PlatformNotifications;

/// <summary>
/// ILocalNotificationsImp on the platform's notification service; each member forwards to it.
/// </summary>
public class PlatformLocalNotificationsImp : ILocalNotificationsImp
{
    public void Init()
    {
        NotificationService.Register();
    }

    public void CancelAllNotifications()
    {
        NotificationService.CancelAll();
    }

    public void ScheduleNotification(string title, string message, DateTime dateTime)
    {
        NotificationService.Schedule(title, message, dateTime);
    }
}
