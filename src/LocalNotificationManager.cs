/*
 * Singleton wrapper around the Android notifications library that schedules, cancels one or
 * cancels all local notifications. Start cancels every pending notification before other code can
 * schedule new ones.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
    public static LocalNotificationManager Instance;

    private void Start()
    {
        Instance = this;
        CancelAll();
    }


    /// <summary>
    /// Schedules a notification after delay with sound, vibration and light; the same id later
    /// cancels it through Cancel.
    /// </summary>
    public void Set(int id, System.TimeSpan delay, string title, string message, Color iconColor, NotificationIcon icon = NotificationIcon.Event)
    {
        Debug.Log("SET NOTIFIACTION :" + delay.ToString()+" "+title);
        NotificationParams notificationParams = new NotificationParams
        {
            Id = id,
            Delay = delay,
            Title = title,
            Message = message,
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = icon,
            SmallIconColor = iconColor,
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);
    }

    public void CancelAll()
    {
        Debug.Log("CANCELL ALL");
        NotificationManager.CancelAll();
    }

    public void Cancel(int id)
    {
        NotificationManager.Cancel(id);
    }

}
