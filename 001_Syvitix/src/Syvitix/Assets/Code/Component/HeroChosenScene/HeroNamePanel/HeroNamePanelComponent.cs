/*
 * Shows and hides a hero name label through an animator bool, and lets callers wait until the
 * animation ends. Show and Hide set IsAnimatioRun, flip the bool, and return a waiter that keeps
 * yielding while the flag is true. OnShow and InHide clear the flag, which ends the wait, and
 * SwitchAsynch runs Hide then Show one after the other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.HeroNamePanel
{
    public class HeroNamePanelComponent : MonoBehaviour
    {
        public Animator Animator;
        /// <summary>
        /// Current stays null, so when run by StartCoroutine it waits one frame per step while the
        /// flag is set.
        /// </summary>
        private class WaitAnimationCompleteCoroutine : IEnumerator
        {
            public HeroNamePanelComponent HeroNamePanelComponent { get; private set; }

            public WaitAnimationCompleteCoroutine(HeroNamePanelComponent heroNamePanelComponent)
            {
                HeroNamePanelComponent = heroNamePanelComponent;
            }

            public bool MoveNext()
            {
                // Unity's overloaded null check is true for a destroyed component, so the wait
                // also ends if the panel is destroyed mid-animation.
                return HeroNamePanelComponent != null && HeroNamePanelComponent.IsAnimatioRun;
            }

            public void Reset()
            {
            }

            public object Current { get; private set; }
        }
        private const string AnimatorisShowKey = "IsShow";
        public Text Text;

        public bool IsAnimatioRun { get; private set; }
        public IEnumerator Show(string text)
        {
            IsAnimatioRun = true;

            Text.text = text;
            Animator.SetBool(AnimatorisShowKey, true);

            return new WaitAnimationCompleteCoroutine(this);
        }

        public IEnumerator Hide()
        {
            IsAnimatioRun = true;

            Animator.SetBool(AnimatorisShowKey, false);

            return new WaitAnimationCompleteCoroutine(this);
        }

        public IEnumerator SwitchAsynch(string text)
        {
            yield return StartCoroutine(Hide());
            yield return StartCoroutine(Show(text));
        }

        public void Switch(string text)
        {
            StartCoroutine(SwitchAsynch(text));
        }

        public void OnShow()
        {
            // Until OnShow or InHide runs, any waiter returned by Show or Hide keeps yielding.
            IsAnimatioRun = false;
        }

        public void InHide()
        {
            IsAnimatioRun = false;
        }
    }
}
