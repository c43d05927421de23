/*
 * Implements INotificationProvider by only logging updates and removals to the Unity console. The
 * pause, start and unpause hooks do nothing, and nothing is stored or scheduled.
 */
using System;
using UnityEngine;

namespace Syvitix
{
    public class EditorNotificationProvider : INotificationProvider
    {
        #region Notification Provider

        public void OnPause()
        { }

        public void OnStart()
        { }

        public void OnUnpause()
        { }

        public void RemoveNotification(NotificationType notificationType)
        {
            Debug.Log(string.Format("Notification {0} - removed",notificationType));
        }

        public void UpdateNotification(NotificationType notificationType, DateTime dateTime)
        {
            Debug.Log(string.Format("Notification {0} - update; Notification time - {1}",notificationType,dateTime));
        }

        #endregion 
    }
}
