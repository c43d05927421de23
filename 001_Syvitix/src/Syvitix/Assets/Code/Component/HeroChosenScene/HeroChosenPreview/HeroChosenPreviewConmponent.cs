/*
 * Drives one hero preview through an Animator. Show and Hide set a direction and the IsShow bool,
 * then return an enumerator that keeps a caller's coroutine waiting while IsAnimated stays true.
 * That flag is raised by the methods that start an animation and cleared by the public End
 * callbacks or OnSpriteReasyToSwitch, none of which this class calls itself. The shadow switch
 * waits the same way. The WithouAnimations and SetShadowVisible variants change state at once,
 * through the SkipAnimation trigger or a direct sprite load.
 */
using System.Collections;
using Syvitix.Assets.Code.Util.Coroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreview
{
    public class HeroChosenPreviewConmponent : MonoBehaviour
    {
        public HeroName HeroName;
        public Animator Animator;

        private const string AnimatorIsShowKey = "IsShow";
        private const string AnimatorDirectionKey = "Direction";
        private const string AnimatorSkipKey = "SkipAnimation";
        private const string AnimatorSwitchKey = "SwitchState";

        public Sprite ActiveSprite;
        public Sprite ShadowSprite;
        public Image Image;

        /// <summary>
        /// Shared with WaitAnimationCompleteCoroutine: while this is true, any wait returned by
        /// Show, Hide or SetShadowVisibleAsync keeps running.
        /// </summary>
        public bool IsAnimated { get; private set; }
        private bool IsShadowShow;

        public void SetOrederInRender(int number)
        {
        }

        public void OnShowAnimationBigin()
        {
            IsAnimated = true;
        }

        public void OnHideAnimationBegin()
        {
            IsAnimated = true;
        }

        public void OnShowAnimationEnd()
        {
            IsAnimated = false;
        }

        public void OnHideAnimationEnd()
        {
            IsAnimated = false;
        }

        public void ShowWithouAnimations()
        {
            // Neither this method nor HideWithouAnimations changes IsAnimated, so no wait is
            // started or ended here.
            if (Animator.GetBool(AnimatorIsShowKey))
            {
                return;
            }

            Animator.SetBool(AnimatorIsShowKey, true);
            Animator.SetTrigger(AnimatorSkipKey);
        }

        public void HideWithouAnimations()
        {
            if (Animator.GetBool(AnimatorIsShowKey) == false)
            {
                return;
            }

            Animator.SetBool(AnimatorIsShowKey, false);
            Animator.SetTrigger(AnimatorSkipKey);
        }

        public IEnumerator Show(HeroChosenPreviewAnimationDirection direction)
        {
            // An already visible preview gets an EmptyCoroutine, so a caller can yield on the
            // result either way without the Animator being touched.
            if (Animator.GetBool(AnimatorIsShowKey))
            {
                return new EmptyCoroutine();
            }

            // The flag is raised before the Animator change, so the first MoveNext of the returned
            // wait already sees true and does not end early; the direction is written before
            // IsShow so both parameters are set together.
            IsAnimated = true;
            SetDirection(direction);
            Animator.SetBool(AnimatorIsShowKey, true);
            return new WaitAnimationCompleteCoroutine(this);
        }

        public IEnumerator Hide(HeroChosenPreviewAnimationDirection direction)
        {
            if (Animator.GetBool(AnimatorIsShowKey) == false)
            {
                return new EmptyCoroutine();
            }

            IsAnimated = true;
            SetDirection(direction);
            Animator.SetBool(AnimatorIsShowKey, false);
            return new WaitAnimationCompleteCoroutine(this);
        }

        private void SetDirection(HeroChosenPreviewAnimationDirection direction)
        {
            // The enum is passed as its integer value, so the Animator's Direction conditions must
            // use the same numbers.
            Animator.SetInteger(AnimatorDirectionKey, (int) direction);
        }

        /// <summary>
        /// Only flags the wanted sprite; the swap happens when the animation calls
        /// OnSpriteReasyToSwitch mid-transition, which also ends the wait.
        /// </summary>
        public IEnumerator SetShadowVisibleAsync(bool isShow)
        {
            IsAnimated = true;
            IsShadowShow = isShow;
            Animator.SetTrigger(AnimatorSwitchKey);
            return new WaitAnimationCompleteCoroutine(this);
        }

        public void SetShadowVisible(bool isShow)
        {
            // Unlike the async version, the sprite is swapped right away, with no trigger, and
            // IsAnimated is left as it is.
            IsShadowShow = isShow;
            LoadSprite();
        }

        public void OnSpriteReasyToSwitch()
        {
            // Swaps the sprite first and then clears the flag, which ends a wait started by
            // SetShadowVisibleAsync.
            LoadSprite();
            IsAnimated = false;
        }


        private void LoadSprite()
        {
            if (IsShadowShow)
            {
                Image.sprite = ActiveSprite;
            }
            else
            {
                Image.sprite = ShadowSprite;
            }
        }


        /// <summary>
        /// Hand-rolled wait: Unity calls MoveNext once per frame, and since Current is never set it
        /// yields null, so each step lasts one frame.
        /// </summary>
        private class WaitAnimationCompleteCoroutine : IEnumerator
        {
            public WaitAnimationCompleteCoroutine(HeroChosenPreviewConmponent heroChosenPreviewConmponent)
            {
                HeroChosenPreviewConmponent = heroChosenPreviewConmponent;
            }

            public HeroChosenPreviewConmponent HeroChosenPreviewConmponent { get; private set; }

            public bool MoveNext()
            {
                // Ends once IsAnimated is false or the component has been destroyed, because
                // Unity's overloaded == makes a destroyed component equal null.
                return HeroChosenPreviewConmponent != null && HeroChosenPreviewConmponent.IsAnimated;
            }

            public void Reset()
            {

            }

            public object Current { get; private set; }
        }
    }
}
