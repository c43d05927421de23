namespace Syvitix.Assets.Code.Component.SharedUi.Hearts.Hert
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// The heart component.
    /// </summary>
    public class HeartComponent : MonoBehaviour
    {
        /// <summary>
        /// The right half.
        /// </summary>
        public ParticleSystem RightHalf;

        /// <summary>
        /// The left half.
        /// </summary>
        public ParticleSystem LeftHalf;

        /// <summary>
        /// The blood.
        /// </summary>
        public ParticleSystem Blood;

        /// <summary>
        /// The animator.
        /// </summary>
        public Animator Animator;

        /// <summary>
        /// The animator is show key.
        /// </summary>
        private const string AnimatorIsShowKey = "IsShow";

        /// <summary>
        /// The animator long hide key.
        /// </summary>
        private const string AnimatorLongHideKey = "LongHide";

        /// <summary>
        /// The animator is pulse.
        /// </summary>
        private const string AnimatorIsPulse = "Pulse";

        /// <summary>
        /// Gets a value indicating whether is die.
        /// </summary>
        public bool IsDie { get; private set; }

        /// <summary>
        /// The play die.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        public IEnumerator PlayDie()
        {
            // IsDie is set before the 0.5 s effects, so container counts skip this heart straight
            // away.
            this.IsDie = true;
            this.Animator.SetBool(AnimatorIsShowKey, false);
            // Passing true also plays the child particle systems.
            this.RightHalf.Play(true);
            this.LeftHalf.Play(true);
            this.Blood.Play(true);
            // Fixed 0.5 s; callers destroy the object after this wait, so it must cover the
            // visible part of the effect.
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// The show.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        public IEnumerator Show()
        {
            this.Animator.SetBool(AnimatorIsShowKey, true);
            // Fixed 0.5 s assumed to match the show animation clip.
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// The long hide.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        public IEnumerator LongHide()
        {
            // The LongHide trigger is set before IsShow is cleared, so the animator can take the
            // long hide path instead of the normal one.
            this.Animator.SetTrigger(AnimatorLongHideKey);
            this.Animator.SetBool(AnimatorIsShowKey, false);
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// The pulse.
        /// </summary>
        public void Pulse()
        {
            // The flag stays on until UnPulse is called; the heart keeps pulsing while it lives.
            this.Animator.SetBool(AnimatorIsPulse, true);
        }

        /// <summary>
        /// The un pulse.
        /// </summary>
        public void UnPulse()
        {
            this.Animator.SetBool(AnimatorIsPulse, false);
        }
    }
}
