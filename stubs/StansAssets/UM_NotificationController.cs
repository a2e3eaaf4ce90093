// Stand-in for UM_NotificationController (Stan's Assets Ultimate Mobile local notifications):
// notifications are recorded in StandInNotifications.Scheduled, nothing is sent.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_NotificationController : Singleton<UM_NotificationController>
{
    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        StandInNotifications.Notification n = new StandInNotifications.Notification(++StandInNotifications.lastId, title, message, seconds);
        StandInNotifications.Scheduled.Add(n);
        return n.id;
    }

    public void CancelAllLocalNotifications() { StandInNotifications.Scheduled.Clear(); }
}

public static class StandInNotifications
{
    public class Notification
    {
        public readonly int id;
        public readonly string title, message;
        public readonly int seconds;
        public Notification(int id, string title, string message, int seconds) { this.id = id; this.title = title; this.message = message; this.seconds = seconds; }
    }

    internal static int lastId;

    /// <summary>Stand-in only, for tests: the notifications scheduled and not cancelled.</summary>
    public static readonly List<Notification> Scheduled = new List<Notification>();

    static StandInNotifications() { PlayerLoop.OnReset += () => { lastId = 0; Scheduled.Clear(); }; }
}
