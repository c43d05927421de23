/*
 * Schedules or removes notifications keyed by NotificationType, and also exposes start, pause and
 * unpause hooks.
 */
using System;

namespace Syvitix
{
    /// <summary>
    /// платформенная реализация уведомлений
    /// </summary>
    public interface INotificationProvider
    {
        void UpdateNotification(NotificationType notificationType, DateTime dateTime);

        void RemoveNotification(NotificationType notificationType);

        void OnPause();

        void OnUnpause();

        void OnStart();
    }
}
