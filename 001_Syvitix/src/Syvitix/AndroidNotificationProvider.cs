/*
 * Turns the shared per-type notification times into native Android notifications through
 * NotificationService. When scheduling, it sets the activity class and builds a fresh list of
 * NotificationParams from the dictionary. It then registers each one and starts the service only
 * if at least one was built. While building, it prunes times that are past or too close from the
 * stored lists, and leaves out times before 8:00 without deleting them.
 */
using System;
using System.Collections.Generic;
using Syvitix.Assets.Code.Util;

namespace Syvitix
{
    public class AndroidNotificationProvider : NotificationProviderAbstract
    {
        #region Fields

        private NotificationService notificationService = new NotificationService();

        private List<NotificationParams> _notificationsToSchedule = new List<NotificationParams>();

        /// <summary>
        /// Reused list of times to delete, cleared for each type. Deletion waits until after the
        /// inner loop because removing from a List during its foreach throws.
        /// </summary>
        private List<DateTime> _notifactionTimesToRemove = new List<DateTime>();

        #endregion

        #region INotificationProvider

        protected override void ClearAndCancelNotifications()
        {
            notificationService.RemoveAllPreviousNotifications();
            notificationService.StopNotificationService();
        }

        protected override void Init()
        {
            notificationService.Init();
        }

        protected override void SchedluleNotifications()
        {
            notificationService.SetActivityClassName("com.unity3d.player.UnityPlayerProxyActivity");

            //Get notifications to schedule
            GetLocalNotifications(_notifications, ref _notificationsToSchedule);

            //Convert all to native
            foreach (var notificationParams in _notificationsToSchedule)
            {
                notificationService.CreateNotificationEvent(notificationParams);
            }

            if (_notificationsToSchedule.Count > 0) {
                // With nothing built, the service stays stopped, as ClearAndCancelNotifications
                // stopped it on start or unpause.
                notificationService.StartNotificationService();
            }
        }

        #endregion

        private void GetLocalNotifications(Dictionary<NotificationType, NotificationInfo> notifications,
            ref List<NotificationParams> result)
        {
            result.Clear();
            // Ids start at 1 and keep counting across all types, so no id repeats within one
            // scheduling pass.
            var counter = 1;

            foreach (var notificationInfoWithType in notifications)
            {
                var notificationInfo = notificationInfoWithType.Value;
                var notificationType = notificationInfoWithType.Key;

                var attr = notificationType.GetAttr();

                _notifactionTimesToRemove.Clear();
                
                foreach (var datetime in notificationInfo.notificationDateTimes)
                {
                    var curentDateTime = datetime;

                    // A time within the minimum delay (15 minutes) is skipped and deleted.
                    if (curentDateTime < (DateTime.Now + MinDelayBeforeNotification))
                    {
                        _notifactionTimesToRemove.Add(curentDateTime);
                        continue;
                    }

                    // Night times (before 8:00) are skipped.
                    if (curentDateTime.Hour < 8)
                    {
                        continue;
                    }

                    var notification = new NotificationParams(counter++,
                        "Super sticky jump",
                         Translations.GetTranslations(attr.HeaderKey),
                         Translations.GetTranslations(attr.TextKey),
                        "icon1");

                    // The delay is counted from now and floored: a time 20 minutes and 0.7 seconds
                    // ahead gives 1200.
                    notification.DelayInSeconds = UnityEngine.Mathf.FloorToInt((float)(datetime - DateTime.Now).TotalSeconds);
                    notification.LargeIconPath = "large1";
                    notification.NewIconStyleColor = UnityEngine.Color.green;
                    
                    result.Add(notification);
                }

                foreach (var datetime in _notifactionTimesToRemove)
                {
                    // The struct entry is a copy, but its list is shared by reference, so removing
                    // here changes the list stored in the dictionary and later saved.
                    notifications[notificationInfoWithType.Key].notificationDateTimes.Remove(datetime);
                }

                UnityEngine.Debug.Log("Notification " + notificationType + "count: " + notifications[notificationInfoWithType.Key].notificationDateTimes.Count);
            }
        }
    }
}
