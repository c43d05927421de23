using System;

namespace Syvitix
{
    /// <summary>
    /// управление уведомлениями
    /// </summary>
    public interface INotificationManager
    {
        /// <summary>
        /// обновить уведомление на заданное время
        /// </summary>
        void UpdateNotification(NotificationType notificationType, DateTime dateTime);

        /// <summary>
        /// удалить уведомление
        /// </summary>
        void RemoveNotification(NotificationType notificationType);
    }
}
