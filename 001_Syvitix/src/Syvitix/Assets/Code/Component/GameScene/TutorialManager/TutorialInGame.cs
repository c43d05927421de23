/*
 * Lists in-game tutorial steps. Each step carries a TutorialInGameAttr with a fractional number, a
 * text key and two flags, which that attribute's own code interprets.
 */
using Syvitix.Assets.Code.Attribute;

namespace Syvitix.Assets.Code.Component.GameScene.TutorialManager
{
    public enum TutorialInGame
    {
        /// <summary>
        /// Hero is the only step whose first flag is true, and Fly is the only step whose second
        /// flag is false.
        /// </summary>
        [TutorialInGameAttr(0.3f, "TUTORIAL_HERO_DESC", true, true)]
        Hero,

        [TutorialInGameAttr(0.5f, "TUTORIAL_Toxic_DESC", false, true)]
        Toxic,

        [TutorialInGameAttr(0.5f, "TUTORIAL_Fly_DESC", false, false)]
        Fly,

        [TutorialInGameAttr(0.3f, "TUTORIAL_ToxicBubble_DESC", false, true)]
        ToxicBubble,

        [TutorialInGameAttr(0.8f, "TUTORIAL_BonusBubbleFreeze_DESC", false, true)]
        BonusBubbleFreeze,

        [TutorialInGameAttr(0.8f, "TUTORIAL_BonusBubbleGreedy_DESC", false, true)]
        BonusBubbleGreedy
    }
}
