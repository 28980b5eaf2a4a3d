// Stand-in for the platform's local notification service (no platform code; written for this project's
// callers). Nothing is shown: registration is granted, scheduled notifications are kept in memory, and each
// step is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlatformNotifications
{
    public sealed class ScheduledNotification
    {
        public string Title;
        public string Message;
        public DateTime FireTime;
    }

    public static class NotificationService
    {
        private static readonly List<ScheduledNotification> s_scheduled = new List<ScheduledNotification>();

        static NotificationService()
        {
            EngineHost.ResetHooks += () =>
            {
                IsRegistered = false;
                s_scheduled.Clear();
            };
        }

        public static bool IsRegistered { get; private set; }

        /// <summary>Asks leave to notify: granted.</summary>
        public static void Register()
        {
            IsRegistered = true;
            Debug.Log("[Notifications] registered");
        }

        public static void Schedule(string title, string message, DateTime fireTime)
        {
            if (!IsRegistered)
            {
                Debug.Log("[Notifications] not registered: '" + title + "' dropped");
                return;
            }
            s_scheduled.Add(new ScheduledNotification { Title = title, Message = message, FireTime = fireTime });
            Debug.Log("[Notifications] '" + title + "' scheduled for " + fireTime.ToString("u"));
        }

        public static void CancelAll()
        {
            s_scheduled.Clear();
            Debug.Log("[Notifications] all cancelled");
        }
    }
}
