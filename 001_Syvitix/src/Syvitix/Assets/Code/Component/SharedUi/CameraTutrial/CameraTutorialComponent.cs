namespace Syvitix.Assets.Code.Component.SharedUi.CameraTutrial
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syvitix.Assets.Code.Component.GameScene.TutorialManager;

    using UnityEngine;
    using UnityEngine.UI;

    #endregion

    /// <summary>
    /// The camera tutorial component.
    /// </summary>
    public class CameraTutorialComponent : MonoBehaviour
    {
        #region Static Fields

        /// <summary>
        /// The on tutorial in game action zone click.
        /// </summary>
        public static Action OnTutorialInGameActionZoneClick;

        /// <summary>
        /// The current active panel.
        /// </summary>
        private static CameraTutorialPanelInformation CurrentActivePanel;

        /// <summary>
        /// Animator integer parameter that selects the hint state; -1 means no hint is shown.
        /// </summary>
        private const string AnimatorTutorialInGameStateKet = "TutorialInGameState";

        #endregion

        #region Public Properties

        /// <summary>
        /// The instance.
        /// </summary>
        public static CameraTutorialComponent Instance { get; private set; }

        #endregion

        #region Public Fields

        /// <summary>
        /// The animator.
        /// </summary>
        public Animator Animator;

        /// <summary>
        /// The camera tutorial panel information list.
        /// </summary>
        public List<CameraTutorialPanelInformation> CameraTutorialPanelInformationList = new List<CameraTutorialPanelInformation>();

        /// <summary>
        /// The camera tutorial tap help component.
        /// </summary>
        public CameraTutorialTapHelpComponent CameraTutorialTapHelpComponent;

        /// <summary>
        /// The tap help image.
        /// </summary>
        public Image TapHelpImage;

        /// <summary>
        /// The tap text.
        /// </summary>
        public Text TapText;

        #endregion

        #region Methods

        /// <summary>
        /// The start.
        /// </summary>
        private void Start()
        {
            // The static entry points below all go through Instance, so none of them can be called
            // before this Start has run.
            Instance = this;
        }

        /// <summary>
        /// The show tutorial in game.
        /// </summary>
        /// <param name="tutorialInGame">
        /// The tutorial in game.
        /// </param>
        public static void ShowTutorialInGame(TutorialInGame? tutorialInGame)
        {
            if (!tutorialInGame.HasValue)
            {
                // A null tutorial hides everything. CurrentActivePanel must already be set by an
                // earlier call with a value, or this line throws.
                Instance.Animator.SetInteger(AnimatorTutorialInGameStateKet, -1);
                CurrentActivePanel.CameraTutrialPanelComponent.StopAnimation();
                Instance.CameraTutorialTapHelpComponent.StopAnimation();
                return;
            }

            var tutorialInGameNotNull = tutorialInGame.Value;
            // The enum's integer value drives the animator directly, so enum values and animator
            // states have to stay in step.
            Instance.Animator.SetInteger(AnimatorTutorialInGameStateKet, (int)tutorialInGameNotNull);
            // Only the first panel whose TutorialInGame matches is used; any duplicate entries in
            // the list are ignored.
            var panelForTutorialInGame = Instance.CameraTutorialPanelInformationList.FirstOrDefault(s => s.TutorialInGame == tutorialInGameNotNull);

            if (panelForTutorialInGame == null)
            {
                // Every TutorialInGame value that is ever shown needs a panel in the inspector
                // list, or this throws.
                throw new NotImplementedException($"Havent camera tutorial panel for { tutorialInGame.Value }");
            }

            // The panel is activated before its coroutine starts, because StartCoroutine needs an
            // active GameObject.
            panelForTutorialInGame.CameraTutrialPanelComponent.gameObject.SetActive(true);
            CurrentActivePanel = panelForTutorialInGame;
            panelForTutorialInGame.CameraTutrialPanelComponent.ShowDescription(tutorialInGameNotNull.GetTutorialTranslatedText());
            panelForTutorialInGame.CameraTutrialPanelComponent.StartAnimation();
        }

        /// <summary>
        /// The show tap help.
        /// </summary>
        /// <param name="isNeadShowAnimationImage">
        /// The is nead show animation image.
        /// </param>
        /// <param name="isMoveTapTextToCentre">
        /// The is move tap text to centre.
        /// </param>
        public static void ShowTapHelp(bool isNeadShowAnimationImage, bool isMoveTapTextToCentre)
        {
            // The tap help animation starts in every case; the flags below only change the image
            // colour and the text position.
            Instance.CameraTutorialTapHelpComponent.StartAnimation();
            if (isNeadShowAnimationImage)
            {
                Instance.TapHelpImage.color = Color.white;
                // The text keeps its local x. -334 places the text below the image, and y 0 centres
                // it.
                Instance.TapText.transform.localPosition = new Vector3(Instance.TapText.transform.localPosition.x, -334f);
            }
            else
            {
                if (isMoveTapTextToCentre)
                {
                    Instance.TapText.transform.localPosition = new Vector3(Instance.TapText.transform.localPosition.x, 0);
                }
                else
                {
                    Instance.TapText.transform.localPosition = new Vector3(Instance.TapText.transform.localPosition.x, -334f);
                }

                // A fully transparent colour hides the image but leaves the text visible.
                Instance.TapHelpImage.color = new Color(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// The tutorial in game action zone click.
        /// </summary>
        public void TutorialInGameActionZoneClick()
        {
            // The static event may have no subscribers, so it is checked for null before it is
            // raised.
            if (OnTutorialInGameActionZoneClick != null)
            {
                OnTutorialInGameActionZoneClick();
            }
        }

        #endregion
    }
}
