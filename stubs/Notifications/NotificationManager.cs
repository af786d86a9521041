// Stand-in for the Android notification plugin (Assets.SimpleAndroidNotifications): keeps the scheduled notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Event
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        /// <summary>
        /// Nothing reaches an Android device in this stub; the call only replaces any kept entry
        /// that has the same Id.
        /// </summary>
        public static void SendCustom(NotificationParams notificationParams)
        {
            Cancel(notificationParams.Id);
            Scheduled.Add(notificationParams);
        }

        public static void Cancel(int id)
        {
            Scheduled.RemoveAll(n => n.Id == id);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
