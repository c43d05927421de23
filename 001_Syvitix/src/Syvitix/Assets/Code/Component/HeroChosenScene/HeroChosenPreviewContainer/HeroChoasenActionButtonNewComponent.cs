/*
 * Shows one of five action buttons on the hero choice screen and scrubs a ShowHide Animation clip
 * by hand. The clip is frozen in Start and its position is set every Update from
 * AnimationProgress, so whatever writes that field controls the show/hide pose.
 * SetActionButtonState picks the visible button and its label. InvokeActiveStateClick later fires
 * the onClick of the button that matches that stored state.
 */
using System;
using Syvitix.Assets.Code.Component.HeroChosenScene.NewActionButon;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreviewContainer
{
    public class HeroChoasenActionButtonNewComponent : MonoBehaviour
    {
        /// <summary>
        /// Normalized clip position: 0 is the first frame of ShowHide, 1 the last, and 0.5 the
        /// middle.
        /// </summary>
        [Range(0f, 1f)]
        public float AnimationProgress;

        [Header("Buttons")]
        [SerializeField]
        private Button ChosenButton;
        [SerializeField]
        private Button SelectButton;
        [SerializeField]
        private Button InRestButton;
        [SerializeField]
        private Button InStickyMatButton;
        [SerializeField]
        private Button BuyByInAppButton;

        public Animation Animation;
        private AnimationState _animationState;
        private float _animationLength;
        private const string AnimationName = "ShowHide";

        public NewActionButtonState ActionButtonState { get; private set; }


        private void Start()
        {
            _animationState = Animation[AnimationName];
            _animationLength = _animationState.length;
            // Speed 0 stops the clip from advancing on its own, so only the normalizedTime written
            // in Update moves it.
            _animationState.speed = 0;
        }


        private void Update()
        {
            // Written and replayed on every frame, so a change to AnimationProgress shows at once
            // while the clip itself stays paused.
            _animationState.normalizedTime = AnimationProgress;
            Animation.Play(AnimationName);
        }


        /// <summary>
        /// Clicks, from code, the button that SetActionButtonState made visible, running the same
        /// listeners a user tap would.
        /// </summary>
        public void InvokeActiveStateClick()
        {
            switch (ActionButtonState)
            {
                case NewActionButtonState.Opened:
                    SelectButton.onClick.Invoke();
                    break;
                case NewActionButtonState.InRest:
                    InRestButton.onClick.Invoke();
                    break;
                case NewActionButtonState.CanBuy:
                    BuyByInAppButton.onClick.Invoke();
                    break;
                case NewActionButtonState.CanWinInStickyMat:
                    InStickyMatButton.onClick.Invoke();
                    break;
                case NewActionButtonState.Chosen:
                    ChosenButton.onClick.Invoke();
                    break;
                default:
                    // Reached only for values outside the five listed states.
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        
        public void SetActionButtonState(NewActionButtonState actionButtonState, string buttonText)
        {
            ActionButtonState = actionButtonState;

            // All five are hidden first, so exactly one button is active after the switch whatever
            // the previous state was.
            SelectButton.gameObject.SetActive(false);
            InRestButton.gameObject.SetActive(false);
            InStickyMatButton.gameObject.SetActive(false);
            BuyByInAppButton.gameObject.SetActive(false);
            ChosenButton.gameObject.SetActive(false);

            switch (actionButtonState)
            {
                case NewActionButtonState.Opened:
                    SelectButton.gameObject.SetActive(true);
                    // The button is activated before the lookup because GetComponentsInChildren
                    // skips inactive objects by default; the first Text found gets the label, and
                    // a button with none would throw IndexOutOfRangeException.
                    SelectButton.GetComponentsInChildren<Text>()[0].text = buttonText;
                    break;
                case NewActionButtonState.InRest:
                    InRestButton.gameObject.SetActive(true);
                    InRestButton.GetComponentsInChildren<Text>()[0].text = buttonText;
                    break;
                case NewActionButtonState.CanBuy:
                    BuyByInAppButton.gameObject.SetActive(true);
                    BuyByInAppButton.GetComponentsInChildren<Text>()[0].text = buttonText;
                    break;
                case NewActionButtonState.CanWinInStickyMat:
                    InStickyMatButton.gameObject.SetActive(true);
                    InStickyMatButton.GetComponentsInChildren<Text>()[0].text = buttonText;
                    break;
                case NewActionButtonState.Chosen:
                    ChosenButton.gameObject.SetActive(true);
                    ChosenButton.GetComponentsInChildren<Text>()[0].text = buttonText;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(actionButtonState), actionButtonState, null);
            }
        }
    }
}
