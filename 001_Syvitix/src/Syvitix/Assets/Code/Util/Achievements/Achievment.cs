/*
 * Lists achievements and uses AchievementAttr to bind each one to two identifiers built from
 * GPGSIds constants: the constant itself and the same text prefixed with "grp.". The compiler
 * folds that concatenation into a constant, which is why it is allowed inside an attribute
 * argument.
 */
using Syvitix.Assets.Code.Attribute;
using Syvitix.VkSocialPluginSharing;
using StickJump;

namespace Syvitix.Assets.Code.Util.Achievements
{
    /// <summary>
    /// ачивки
    /// </summary>
    public enum Achievment
    {
        /// <summary>
        /// Member order here differs from the declaration order in GPGSIds. Each member's integer
        /// follows this enum's own order, starting with Novice at 0.
        /// </summary>
        [AchievementAttr(GPGSIds.achievement_novice, "grp."+GPGSIds.achievement_novice)]
        Novice,
        [AchievementAttr(GPGSIds.achievement_launch, "grp." + GPGSIds.achievement_launch)]
        Launch,
        [AchievementAttr(GPGSIds.achievement_dinner, "grp." + GPGSIds.achievement_dinner)]
        Dinner,
        [AchievementAttr(GPGSIds.achievement_banquet, "grp." + GPGSIds.achievement_banquet)]
        Banquet,
        [AchievementAttr(GPGSIds.achievement_feast, "grp." + GPGSIds.achievement_feast)]
        Feast,
        [AchievementAttr(GPGSIds.achievement_berzerk, "grp." + GPGSIds.achievement_berzerk)]
        Berzerk,
        [AchievementAttr(GPGSIds.achievement_foodie, "grp." + GPGSIds.achievement_foodie)]
        Foodie,
        [AchievementAttr(GPGSIds.achievement_hermit, "grp." + GPGSIds.achievement_hermit)]
        Hermit,
        [AchievementAttr(GPGSIds.achievement_collector, "grp." + GPGSIds.achievement_collector)]
        Collector,
        [AchievementAttr(GPGSIds.achievement_doctor, "grp." + GPGSIds.achievement_doctor)]
        Doctor,
        [AchievementAttr(GPGSIds.achievement_smasher, "grp." + GPGSIds.achievement_smasher)]
        Smasher,
        [AchievementAttr(GPGSIds.achievement_hunter, "grp." + GPGSIds.achievement_hunter)]
        Hunter,
        [AchievementAttr(GPGSIds.achievement_leprecaun, "grp." + GPGSIds.achievement_leprecaun)]
        Leprecaun,
        [AchievementAttr(GPGSIds.achievement_untouchable, "grp." + GPGSIds.achievement_untouchable)]
        Untouchable,
        [AchievementAttr(GPGSIds.achievement_undead, "grp." + GPGSIds.achievement_undead)]
        Undead
    }
}
