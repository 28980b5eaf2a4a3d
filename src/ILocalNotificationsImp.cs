/*
 * Contract for a notification backend that initializes, cancels all, and schedules titled
 * messages.
 */
using System;

public interface ILocalNotificationsImp
{
    void Init();

    void CancelAllNotifications();

    void ScheduleNotification(string title, string message, DateTime dateTime);
}
