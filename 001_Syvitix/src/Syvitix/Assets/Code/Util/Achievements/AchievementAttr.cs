/*
 * An enum attribute holding one achievement's identifiers for Google Play and Apple's games
 * service.
 */
namespace Syvitix.Assets.Code.Util.Achievements {
    public class AchievementAttr : EnumAttr{
        public AchievementAttr(string googlePlayId, string appleGamesId) {
            GooglePlayId = googlePlayId;
            AppleGamesId = appleGamesId;
        }

        public string GooglePlayId { get; private set; }
        public string AppleGamesId { get; private set; }
    }
}
