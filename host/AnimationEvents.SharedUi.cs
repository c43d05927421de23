// The shared UI clips' animation events: a dialog's hide clip ends by telling the dialog it is hidden.
using UnityEngine;

namespace Host
{
    public static partial class AnimationEvents
    {
        static partial void AddSharedUiEvents()
        {
            Animator.AddEvent("DialogBaseComponent", "PanelOfferFliesShow", false, "ButFliesOfferAnimationEnd", 0.3f);
            Animator.AddEvent("DialogConfirmComponent", "PanelOfferFliesShow", false, "ButFliesOfferAnimationEnd", 0.3f);
        }
    }
}
