/*
 * On Awake, shows the sticky mat cost as text and sets the animator bool named by
 * AnimatorIsFullKey to whether the saved count of available sticky balls is above zero.
 */
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;
using UnityEngine.UI;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.StickyMatMini
{
    public class StickyMatMiniComponent : MonoBehaviour
    {
        public Animator Animator;
        public Text TextCost;
        public string AnimatorIsFullKey = "IsFull";

        void Awake()
        {
            TextCost.text = DifficultiesUtil.GetStickyMatCost().ToString();
            Animator.SetBool(AnimatorIsFullKey, PreferencesUtil.Preferences.AvailebleStickyBalls > 0);
        }
    }

}
