/*
 * Keeps a static handle to the main camera, applies device settings when it starts, and stores the
 * pause state in an Animator bool, so that turning pause on also raises the vignette intensity and
 * blur.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component
{
    public class MainCameraComponent : MonoBehaviour
    {
        /// <summary>
        /// This is set in Start, so it stays null until this component has started.
        /// </summary>
        public static MainCameraComponent Instance { get; private set; }
        public Animator Animator;

        public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration VignetteAndChromaticAberration;

        const string AnimatorIsPauseKey = "IsPause";

        void Start()
        {
            Instance = this;
            // -1 is Unity's never-sleep value, so the screen stays on, and the frame rate is
            // capped at 60.
            Screen.sleepTimeout = -1;
            Application.targetFrameRate = 60;

            AndroidJavaClass jc = new AndroidJavaClass("com.jcg.securelibrary.Wrapper");

            // This turns off the default logger; the Error filter only matters if logging is
            // turned on again.
            Debug.logger.logEnabled = false;
            Debug.logger.filterLogType = LogType.Error;
        }

        public bool IsPause
        {
            get { return Animator.GetBool(AnimatorIsPauseKey); }
            set
            {
                // The Animator bool is the only store of the pause flag, and the getter reads it
                // back, so UpdateIsPause sees the new value.
                Animator.SetBool(AnimatorIsPauseKey, value);
                UpdateIsPause();
            }
        }

        private void UpdateIsPause()
        {
            if (IsPause)
            {
                VignetteAndChromaticAberration.intensity = 6;
                VignetteAndChromaticAberration.blur = 1.01f;
            }
        }
    }
}
