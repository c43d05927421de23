// The hero scenes' clips: the shop's action button, previews and name panel, the sticky mat's prize ball and prize board.
using UnityEngine;

namespace Host
{
    public static partial class AnimationEvents
    {
        /// <summary>
        /// Each call names the component, the Animator parameter and the value whose clip fires the
        /// event, the method it calls, and its time on that clip. A null value means the parameter
        /// takes none.
        /// </summary>
        static partial void AddHeroScenesEvents()
        {
            // IsShow true and false map to separate clips, so showing and hiding each end with
            // their own callback.
            Animator.AddEvent("ActionButtonComponent", "IsShow", true, "OnShowAnimayionComplete", 0.3f);
            Animator.AddEvent("ActionButtonComponent", "IsShow", false, "OnHideAnimationComplete", 0.3f);
            // The preview gets a begin event at 0 and an end event at 0.4, for both showing and
            // hiding.
            Animator.AddEvent("HeroChosenPreviewConmponent", "IsShow", true, "OnShowAnimationBigin", 0f);
            Animator.AddEvent("HeroChosenPreviewConmponent", "IsShow", true, "OnShowAnimationEnd", 0.4f);
            Animator.AddEvent("HeroChosenPreviewConmponent", "IsShow", false, "OnHideAnimationBegin", 0f);
            Animator.AddEvent("HeroChosenPreviewConmponent", "IsShow", false, "OnHideAnimationEnd", 0.4f);
            // SwitchState fires the sprite swap midway, at 0.2, and reuses OnShowAnimationEnd at
            // 0.4.
            Animator.AddEvent("HeroChosenPreviewConmponent", "SwitchState", null, "OnSpriteReasyToSwitch", 0.2f);
            Animator.AddEvent("HeroChosenPreviewConmponent", "SwitchState", null, "OnShowAnimationEnd", 0.4f);
            Animator.AddEvent("HeroNamePanelComponent", "IsShow", true, "OnShow", 0.3f);
            Animator.AddEvent("HeroNamePanelComponent", "IsShow", false, "InHide", 0.3f);
            // Grab fires two methods on the sticky ball: the crash at 0.5, then OnShowed at 1.
            Animator.AddEvent("ButtonStickyBallComponent", "Grab", null, "AnimationStickyBallCrash", 0.5f);
            Animator.AddEvent("ButtonStickyBallComponent", "Grab", null, "OnShowed", 1f);
            Animator.AddEvent("PrizeBoardComponent", "Open", true, "OnOpen", 0.5f);
            Animator.AddEvent("PrizeBoardComponent", "Open", false, "OnClose", 0.5f);
        }
    }
}
