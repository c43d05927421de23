namespace Syvitix.Assets.Code.Component.SharedUi.CameraTutrial
{
    #region

    using System;
    using System.Collections;
    using System.Linq;

    using UnityEngine;
    using UnityEngine.UI;

    #endregion

    /// <summary>
    /// The camera tutorial tap help component.
    /// </summary>
    public class CameraTutorialTapHelpComponent : MonoBehaviour
    {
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
        /// The canvas group.
        /// </summary>
        public CanvasGroup CanvasGroup;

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
        /// The start animation.
        /// </summary>
        public void StartAnimation()
        {
            // With no target image there is nothing to animate, so the canvas alpha is left
            // unchanged too.
            if (this.ImageForAnimation == null)
            {
                return;
            }

            this.CanvasGroup.alpha = 1.0f;
            this._isAnimationRun = true;
            // Any running loop is stopped first, so repeated starts never leave two coroutines
            // writing the same sprite.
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
            // Alpha 0 hides the help at once. The flag also ends the loop if the coroutine is
            // still alive.
            this.CanvasGroup.alpha = 0.0f;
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
            // AnimationFrames must hold at least one sprite, or the index below throws.
            var currentFrame = 0;

            while (this._isAnimationRun)
            {
                var lastFrameTime = DateTime.Now;

                var newSprite = this.AnimationFrames[currentFrame];
                currentFrame++;

                // Wraps back to the first frame. With 4 frames the order is 0,1,2,3,0 and so on.
                if (currentFrame >= this.AnimationFrames.Count())
                {
                    currentFrame = 0;
                }

                this.ImageForAnimation.sprite = newSprite;

                // Frames advance on wall-clock time, about every 150 ms, not on frame count. The
                // extra end-of-frame waits round each step up to the next rendered frame.
                while (DateTime.Now - lastFrameTime < TimeSpan.FromMilliseconds(FrameTimeImMiliseconds))
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        #endregion
    }
}
