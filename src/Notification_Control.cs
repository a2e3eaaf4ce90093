using UnityEngine;
using SA.Common.Pattern;

public class Notification_Control : MonoBehaviour
{

    /// <summary>
    /// Delay in seconds before the reminder shows: 86400 is 24 × 3600, one day.
    /// </summary>
    public int _24hBeforeNotification = 86400;
    public int _48hBeforeNotification = 172800;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before Start, so the saved preference is loaded before SetupNextNotification
        // reads it.
        SaveLoad.LoadPushNotifications();
    }

    void Start()
    {
        // Set up the next time the player can be notified on booting
        SetupNextNotification();
    }

    private void SetupNextNotification()
    {
        // Without the controller nothing can be cancelled or scheduled, so setup stops here.
        if (Singleton<UM_NotificationController>.Instance)
        {
            Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
        }
        else
        {
            return;
        }

        // Runs only after every pending reminder is cancelled, so turning reminders off also
        // clears ones queued by an earlier launch.
        if (!PersistantData.UsePushNotifications)
        {
            return;
        }

        // Set up the date this notification can next appear.
        if (Singleton<UM_NotificationController>.Instance)
        {
            Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("Still Here...", "Help the Pips explore and rebuild!", _24hBeforeNotification);
            Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("Still Here...", "Help the Pips explore and rebuild!", _48hBeforeNotification);
        }
    }
}
