namespace Syvitix.Assets.Code.Component.SharedUi.CameraTutrial
{
    using System;
    using System.Collections;
    using System.Linq;

    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The camera tutrial panel component.
    /// </summary>
    public class CameraTutrialPanelComponent : MonoBehaviour
    {
        /// <summary>
        /// The description text.
        /// </summary>
        public Text DescriptionText;

        #region Fields

        /// <summary>
        /// The frame time im miliseconds.
        /// </summary>
        public const int FrameTimeImMiliseconds = 150;

        /// <summary>
        /// The animation frames.
        /// </summary>
        public Sprite[] AnimationFrames;

        /// <summary>
        /// The image for animation.
        /// </summary>
        public Image ImageForAnimation;

        /// <summary>
        /// The _animation coroutine.
        /// </summary>
        private Coroutine _animationCoroutine;

        /// <summary>
        /// The _is animation run.
        /// </summary>
        private bool _isAnimationRun = false;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The show description.
        /// </summary>
        /// <param name="text">
        /// The text.
        /// </param>
        public void ShowDescription(string text)
        {
            this.DescriptionText.text = text;
        }

        /// <summary>
        /// The start animation.
        /// </summary>
        public void StartAnimation()
        {
            // Unlike the tap help, this panel has no canvas group. Starting and stopping only
            // control the sprite loop, not visibility.
            if (this.ImageForAnimation == null)
            {
                return;
            }

            this._isAnimationRun = true;
            // Any earlier coroutine is stopped first, so a panel that is shown again runs only one
            // animation loop.
            if (this._animationCoroutine != null)
            {
                this.StopCoroutine(this._animationCoroutine);
            }

            this._animationCoroutine = this.StartCoroutine(this.AnimateAsync());
        }

        /// <summary>
        /// The stop animation.
        /// </summary>
        public void StopAnimation()
        {
            // Stopping leaves the last frame on screen and keeps the panel active.
            this._isAnimationRun = false;
            if (this._animationCoroutine != null)
            {
                this.StopCoroutine(this._animationCoroutine);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The animate async.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        private IEnumerator AnimateAsync()
        {
            var currentFrame = 0;

            while (this._isAnimationRun)
            {
                var lastFrameTime = DateTime.Now;

                // AnimationFrames must not be empty, or this index throws on the first pass.
                var newSprite = this.AnimationFrames[currentFrame];
                currentFrame++;

                if (currentFrame >= this.AnimationFrames.Count())
                {
                    currentFrame = 0;
                }

                this.ImageForAnimation.sprite = newSprite;

                // Each frame is held for at least FrameTimeImMiliseconds of real time, checked
                // once per rendered frame.
                while (DateTime.Now - lastFrameTime < TimeSpan.FromMilliseconds(FrameTimeImMiliseconds))
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        #endregion
    }
}
