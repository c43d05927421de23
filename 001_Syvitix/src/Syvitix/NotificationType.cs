/*
 * Lists notification kinds. NotificationTypeAttr gives each kind two text keys, the second being a
 * header key, and the integer 3.
 */
namespace Syvitix
{
    /// <summary>
    /// типы уведомлений
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Test1 and Test2 carry identical attribute values, so they differ only as separate enum
        /// members and separate notification keys.
        /// </summary>
        [NotificationTypeAttr("NOTIFICATION_TEST_COMES", "NOTIFICATION_HEADER_TEST_COMES", 3)]
        Test1,

        [NotificationTypeAttr("NOTIFICATION_TEST_COMES", "NOTIFICATION_HEADER_TEST_COMES", 3)]
        Test2,

        [NotificationTypeAttr("NOTIFICATION_STYCKYBALLS_COMES", "NOTIFICATION_HEADER_STYCKYBALLS_COMES", 3)]
        NewStickyballsComes,

        [NotificationTypeAttr("NOTIFICATION_HEROES_RESTORED", "NOTIFICATION_HEADER_HEROES_RESTORED", 3)]
        HeroesRestored,

        [NotificationTypeAttr("NOTIFICATION_EGG_COMPLETE", "NOTIFICATION_HEADER_EGG_COMPLETE", 3)]
        EggCommplete,

        [NotificationTypeAttr("NOTIFICATION_FREE_GIFT", "NOTIFICATION_HEADER_FREE_GIFT", 3)]
        FreeGift
    }
}
