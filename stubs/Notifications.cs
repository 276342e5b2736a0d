// Stand-in for Simple Android Notifications: logs the notification it would schedule.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Heart }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message, Ticker, LargeIcon;
        public bool Sound, Vibrate, Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
    }

    public static class NotificationManager
    {
        /// <summary>
        /// Only logs; the real plugin schedules an Android notification after Delay.
        /// </summary>
        public static void SendCustom(NotificationParams notificationParams) =>
            StandInLog.Add("Notification " + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Title);
    }
}
