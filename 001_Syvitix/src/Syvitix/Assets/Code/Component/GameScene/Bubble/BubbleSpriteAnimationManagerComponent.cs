/*
 * Drives a bubble's Animator and tracks its freeze state for the bubble components. Freeze sets
 * both flags to frozen. StartUnFreeze plays the pulse and returns a wait tied to IsFreeze.
 * UnFreezeComplete restores the fully thawed state, either from outside or after the 2.1 s forced
 * exit. Reset prepares a reused bubble by thawing it and replaying Create.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
    public class BubbleSpriteAnimationManagerComponent : MonoBehaviour
    {
        public UnityEvent OnCreate;
        public UnityEvent OnBlowComplete;
        public Animator Animator;

        private const string BlowTriggerAnimatorKey = "Blow";
        protected const string AnimatorIsFreeze = "IsFreeze";
        protected const string AnimatorShowFreezePulse = "PulseFreeze";

        public bool IsFreeze { get; private set; }
        /// <summary>
        /// This starts true so a new bubble counts as thawed.
        /// </summary>
        private bool _isUnfreeze = true;

        public bool IsUnfreeze
        {
            get { return _isUnfreeze; }
            private set { _isUnfreeze = value; }
        }

        /// <summary>
        /// The bubble is thawed first, then a pending Blow trigger is cleared, then Create is
        /// cross-faded on layer 1 over 0.1 of its length.
        /// </summary>
        public void Reset()
        {
            UnFreezeComplete();
            Animator.ResetTrigger(BlowTriggerAnimatorKey);
			Animator.CrossFade("Create", 0.1f, 1);
        }

        public void Freeze()
        {
	        IsFreeze = true;
	        IsUnfreeze = false;
            Animator.SetBool(AnimatorIsFreeze, true);
        }

        /// <summary>
        /// Returns a wait that ends when FreezeExit, or the forced exit, clears IsFreeze.
        /// </summary>
        public IEnumerator StartUnFreeze()
        {
            Animator.SetTrigger(AnimatorShowFreezePulse);

            StartCoroutine(ForceExitFromFreeze());

            return new WaitUnFreezeCompliteCoroutine(this);
        }

        private IEnumerator ForceExitFromFreeze()
		{
			yield return new WaitForSeconds(2.1f); // force Exit from Freeze when UnFreez animation is too slow

			UnFreezeComplete();
		}

		public void FreezeExit()
        {
            // Only IsFreeze clears here, so IsUnfreeze stays false until UnFreezeComplete; a
            // bubble that dies in this window still earns the freeze bonus.
            IsFreeze = false;
        }

        public void UnFreezeComplete()
        {
            IsFreeze = false;
            Animator.SetBool(AnimatorIsFreeze, false);
            IsUnfreeze = true;
        }

        public void Blow()
        {
            Animator.SetTrigger(BlowTriggerAnimatorKey);
        }

        public void CreateAnimationComplete()
        {
            if (OnCreate != null)
            {
                OnCreate.Invoke();
            }
        }

        public void OnBlowAnimationComplite()
        {
            Animator.StopPlayback();

            if (OnBlowComplete != null) {
                OnBlowComplete.Invoke();
            }
        }

        private class WaitUnFreezeCompliteCoroutine : IEnumerator
        {
            public WaitUnFreezeCompliteCoroutine(BubbleSpriteAnimationManagerComponent bubbleSpriteAnimationManagerComponent)
            {
                BubbleSpriteAnimationManagerComponent = bubbleSpriteAnimationManagerComponent;
            }

            public BubbleSpriteAnimationManagerComponent BubbleSpriteAnimationManagerComponent { get; private set; }

            public bool MoveNext()
            {
                // The wait also ends if the manager has been destroyed.
                return BubbleSpriteAnimationManagerComponent != null && BubbleSpriteAnimationManagerComponent.IsFreeze;
            }

            public void Reset()
            {
            }

            public object Current { get; private set; }
        }
    }
}
