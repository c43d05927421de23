// Stand-in for the device's local-notification plugin: keeps the scheduled notifications and prints
// each one when it is created and when notifications are cancelled.
using System.Collections.Generic;
using UnityEngine;

public class NotificationService
{
    public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();
    public static bool IsRunning { get; private set; }

    private string _activityClassName;

    public void Init()
    {
    }

    public void SetActivityClassName(string activityClassName)
    {
        _activityClassName = activityClassName;
    }

    public void CreateNotificationEvent(NotificationParams notification)
    {
        Scheduled.Add(notification);
        Debug.Log("Notification scheduled " + notification + " (opens " + _activityClassName + ")");
    }

    public void StartNotificationService()
    {
        IsRunning = true;
    }

    public void StopNotificationService()
    {
        IsRunning = false;
    }

    public void RemoveAllPreviousNotifications()
    {
        foreach (var notification in Scheduled)
        {
            Debug.Log("Notification cancelled " + notification);
        }
        Scheduled.Clear();
    }
}
