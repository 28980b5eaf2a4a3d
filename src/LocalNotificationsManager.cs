using Lorrorio.Core;

/// <summary>
/// Local notifications on the platform's notification service. Init registers with the service and
/// cancels every notification left from an earlier session.
/// </summary>
public class LocalNotificationsManager : IndestructibleSingletonBehaviour<LocalNotificationsManager>
{
    private ILocalNotificationsImp _imp;

    public void Init()
    {
        if (_imp == null)
        {
            _imp = new PlatformLocalNotificationsImp();
        }

        _imp.Init();
        _imp.CancelAllNotifications();
    }
}
