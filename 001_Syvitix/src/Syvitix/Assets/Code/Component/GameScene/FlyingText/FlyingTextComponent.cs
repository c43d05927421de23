/*
 * A reusable floating score label. SetValueAndAnimate moves and activates it, fires the Animator's
 * Fly trigger and writes the number. CompleteAnimation hides it and marks it free again, which
 * IsAnimationComplete then reports.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.GameScene.FlyingText
{
    public class FlyingTextComponent : MonoBehaviour, IFlyingText
    {
        public Animator Animator;
        public Text Text;

        private bool _isAnimated;
        private const string AnimatorFlyTriggerKey = "Fly";

        public int Value
        {
            get
            {
                // Reads the number back from the label text, giving 0 when the text is not an
                // integer.
                int result = 0;
                if (Int32.TryParse(Text.text, out result))
                {
                    return result;
                }
                return 0;
            } 
            
            private set { Text.text = value.ToString(); }
        }

        public void SetValueAndAnimate(int value, Vector3 newPosition)
        {
            gameObject.transform.position = newPosition;
            // The object is activated before the trigger is set, so a hidden label that is reused
            // has an active Animator.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            _isAnimated = true;
            Animator.SetTrigger(AnimatorFlyTriggerKey);
            Value = value;
        }

        public bool IsAnimationComplete()
        {
            return !_isAnimated;
        }

        public void CompleteAnimation()
        {
            _isAnimated = false;
            gameObject.SetActive(false);
        }
    }
}
