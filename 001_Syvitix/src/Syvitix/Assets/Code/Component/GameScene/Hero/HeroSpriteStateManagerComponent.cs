/*
 * Drives the hero sprite's Animator. SetState plays a named animator state for each
 * HeroSpriteState and records it, SetDirection sets the boolean direction parameter and remembers
 * the direction, and Pulse and UnPulse toggle the transparency pulse flag. The remembered
 * direction and state let later calls restore the facing after a wall punch.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Hero
{
    public class HeroSpriteStateManagerComponent : MonoBehaviour
    {
        private const string HeroSpriteStateAnimatorKey = "State";
        protected const string AnimatorHeroPulseKey = "IsTransparentPulse";
        public Animator Animator;
        private const string HeroSpriteDirectionAnimatorKey = "ToRigth";

        public enum HeroSpriteState
        {
            Normal,
            SlowDown,
            Jump,
            PunchOnWall
        }

        public void Pulse()
        {
            Animator.SetBool(AnimatorHeroPulseKey, true);
        }

        public void UnPulse()
        {
            Animator.SetBool(AnimatorHeroPulseKey, false);
        }

        private HeroSpriteDirection _spriteDirection;

        public HeroSpriteDirection SpriteDirection
        {
            get { return _spriteDirection; }
            set { _spriteDirection = value; }
        }

        public enum HeroSpriteDirection
        {
            ToRigth,
            ToLeft
        }

        /// <summary>
        /// Returns to Normal and re-applies the stored direction, so the animator's direction
        /// parameter matches SpriteDirection once the punch animation is over.
        /// </summary>
        public void OnWallPunchAnimationComplite()
        {
            SetState(HeroSpriteState.Normal);
            SetDirection(SpriteDirection);
        }

        public HeroSpriteState State { get; private set; }

        public void SetState(HeroSpriteState state)
        {
            switch (state)
            {
                case HeroSpriteState.Normal:
                    Animator.Play("Normal 0");
                    break;
                case HeroSpriteState.SlowDown:
                    // Force change state.
                    if (State == HeroSpriteState.PunchOnWall)
                    {
                        SetDirection(SpriteDirection);
                    }
                    Animator.Play("SlowDown");
                    break;

                case HeroSpriteState.Jump:
                    Animator.Play("Jump");
                    break;
                case HeroSpriteState.PunchOnWall:
                    Animator.Play("PunchOnWall");
                    break;
            }
            // State is updated only after the switch, so the SlowDown branch above still sees the
            // previous state.
            State = state;
        }

        public void SetDirection(HeroSpriteDirection direction)
        {
            switch (direction)
            {
                case HeroSpriteDirection.ToRigth:
                    // The animator gets true for ToRigth and false for ToLeft, and the stored
                    // direction is kept in step with it.
                    Animator.SetBool(HeroSpriteDirectionAnimatorKey, true);
                    SpriteDirection = HeroSpriteDirection.ToRigth;
                    break;
                case HeroSpriteDirection.ToLeft:
                    Animator.SetBool(HeroSpriteDirectionAnimatorKey, false);
                    SpriteDirection = HeroSpriteDirection.ToLeft;
                    break;
            }
        }
    }
}
