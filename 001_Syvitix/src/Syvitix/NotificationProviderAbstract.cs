/*
 * Shared lifecycle for notification providers. It keeps per-type lists of fire times in a
 * dictionary, persists the dictionary as JSON in Preferences.NotificationsData, and leaves native
 * work to subclasses. OnStart loads the dictionary, initialises the subclass and cancels native
 * notifications. OnPause saves and then schedules, and OnUnpause cancels again. UpdateNotification
 * and RemoveNotification only edit the dictionary, so their effect reaches the device at the next
 * pause.
 */
using System;
using System.Collections.Generic;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Syvitix
{
    public abstract class NotificationProviderAbstract : INotificationProvider
    {
        #region Fields

        /// <summary>
        /// Times closer than this are dropped when scheduling.
        /// </summary>
        protected static TimeSpan MinDelayBeforeNotification = TimeSpan.FromMinutes(15);

        protected Dictionary<NotificationType, NotificationInfo> _notifications;

        #endregion

        #region Unity

        protected abstract void SchedluleNotifications();

        protected abstract void Init();

        protected abstract void ClearAndCancelNotifications();
        
        #endregion

        #region INotificationProvider

        public void OnPause()
        {
            // Saving runs before scheduling, so times pruned during this scheduling are only
            // written at the next Save.
            Save();
            SchedluleNotifications();
        }

        public void OnStart()
        {
            Load();
            Init();
            ClearAndCancelNotifications();
        }

        public void OnUnpause()
        {
            ClearAndCancelNotifications();
        }

        public void RemoveNotification(NotificationType notificationType)
        {
            _notifications.Remove(notificationType);
        }

        public void UpdateNotification(NotificationType notificationType, DateTime dateTime)
        {
            Debug.Log("notification update for time " + dateTime);

            NotificationInfo notificationInfo;
            if (!_notifications.TryGetValue (notificationType, out notificationInfo)) {
                notificationInfo = new NotificationInfo();
            } else {
                notificationInfo = _notifications[notificationType];	
            }

            notificationInfo.notificationDateTimes = new List<DateTime>();

            var attr = notificationType.GetAttr();

            // Builds RepeatsCount + 1 times spaced by RepeatDelay. With 3 repeats and six hours
            // from 12:00, that is 12:00, 18:00, 00:00 and 06:00, though the Android scheduler
            // later skips the two before 8:00.
            for (int i = 0; i < attr.RepeatsCount + 1; i++)
            {
                var datetime = dateTime + TimeSpan.FromSeconds((i * attr.RepeatDelay.TotalSeconds));
                notificationInfo.notificationDateTimes.Add(datetime);
            }
            // NotificationInfo is a struct, so the local copy with its new list must be written
            // back. Without the write-back, an existing entry would keep its old times.
            if (_notifications.ContainsKey(notificationType))
            {
                _notifications[notificationType] = notificationInfo;
            }
            else
            {
                _notifications.Add(notificationType, notificationInfo);
            }
        }

        private void Save()
        {
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(_notifications);
            Preferences.NotificationsData = json;
        }

        private void Load()
        {
            var json = Preferences.NotificationsData;

            if (string.IsNullOrEmpty(json)) {
                _notifications = new Dictionary<NotificationType, NotificationInfo>();
                return;
            }

            _notifications = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<NotificationType, NotificationInfo>>(json);
        }
        
        #endregion
        
        #region Classes

        protected struct NotificationInfo {
            public List<DateTime> notificationDateTimes;
        }

        #endregion
    }
}
