/*
 * Attaches notification settings to NotificationType members and reads them back through
 * reflection. Each attribute carries translation keys for the header and text, a repeat count
 * defaulting to 3, and a repeat delay defaulting to six hours.
 * NotificationProviderAbstract.UpdateNotification uses these to build its schedule.
 */
using System;

namespace Syvitix {

    public class NotificationTypeAttr : Attribute {

        public NotificationTypeAttr(string textKey, string headerKey, int repeatsCount = 3)
        {
            InitBase(ref textKey, ref headerKey, ref repeatsCount);

            RepeatDelay = TimeSpan.FromHours(6);
        }

        public NotificationTypeAttr(string textKey, string headerKey, TimeSpan repeatDelay, int repeatsCount = 3)
        {
            InitBase(ref textKey, ref headerKey, ref repeatsCount);

            RepeatDelay = repeatDelay;
        }

        public string TextKey { get; private set; }

        public string HeaderKey { get; private set; }

        public int RepeatsCount { get; private set; }

        public TimeSpan RepeatDelay { get; private set; }

        private void InitBase(ref string textKey, ref string headerKey, ref int repeatsCount)
        {
            TextKey = textKey;
            HeaderKey = headerKey;
            RepeatsCount = repeatsCount;
        }

    }

    public static class NotificationTypeAttrExtensions {

        public static NotificationTypeAttr GetAttr(this NotificationType notificationType)
        {
            var enumType = notificationType.GetType();
            var field = enumType.GetField(notificationType.ToString());
            var atts = (NotificationTypeAttr[])field.GetCustomAttributes(typeof(NotificationTypeAttr), false);

            // Returns null when the member has no attribute. Both UpdateNotification and
            // GetLocalNotifications dereference the result, so every NotificationType they receive
            // needs one.
            return atts.Length > 0 ? atts[0] : null;
        }
    }
}
