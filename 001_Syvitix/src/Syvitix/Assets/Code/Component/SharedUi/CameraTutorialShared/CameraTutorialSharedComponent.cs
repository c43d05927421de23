/*
 * Shows the in-game tutorial panel for a TutorialSharedName through static calls on the instance
 * set in Start. A non-null name sets the animator's "TutorialState" integer to the enum value and
 * finds the matching entry in CameraTutorialPanelInformationList. It then activates that entry's
 * panel, gives it the translated description, starts its animation and remembers it as current. A
 * null name sets the state to -1 and stops the current panel's animation without deactivating it.
 * TutorialInGameActionZoneClick forwards clicks to the static OnTutorialInGameActionZoneClick
 * action.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;
using Syvitix.Assets.Code.Component.MainScene.TutorialShared;

namespace Syvitix.Assets.Code.Component.SharedUi.CameraTutorialShared
{
    [System.Serializable]
    public class CameraTutorialPanelInformation
    {
        public TutorialSharedName TutorialSharedName;
        public Syvitix.Assets.Code.Component.SharedUi.CameraTutrial.CameraTutrialPanelComponent CameraTutrialPanelComponent;
    }

    public class CameraTutorialSharedComponent : MonoBehaviour
    {
        public List<CameraTutorialPanelInformation> CameraTutorialPanelInformationList = new List<CameraTutorialPanelInformation>();

        public Animator Animator;
        private const string AnimatorTutorialInGameStateKet = "TutorialState";

        public static Action OnTutorialInGameActionZoneClick;


        public static CameraTutorialSharedComponent Instance { get; private set; }

        private void Start()
        {
            Instance = this;
        }

        /// <summary>
        /// Requires Start to have run so Instance is set. A null call expects an earlier non-null
        /// call to have set CurrentActivePanel. A name with no list entry throws
        /// NotImplementedException after the animator state has already changed.
        /// </summary>
        public static void ShowTutorialInGame(TutorialSharedName? tutorialSharedName = null)
        {
            if (tutorialSharedName == null)
            {
                Instance.Animator.SetInteger(AnimatorTutorialInGameStateKet, -1);
                CurrentActivePanel.CameraTutrialPanelComponent.StopAnimation();
            }
            else
            {
                var tutorialNotNull = tutorialSharedName.Value;
                Instance.Animator.SetInteger(AnimatorTutorialInGameStateKet, ((int)tutorialNotNull));
                var panel = Instance.CameraTutorialPanelInformationList.FirstOrDefault(s => s.TutorialSharedName == tutorialNotNull);
                if (panel == null)
                    throw new NotImplementedException("Havent camera tutorial panel for " + tutorialSharedName.Value);

                panel.CameraTutrialPanelComponent.gameObject.SetActive(true);
                CurrentActivePanel = panel;
                panel.CameraTutrialPanelComponent.ShowDescription(tutorialNotNull.GetTranslation());
                panel.CameraTutrialPanelComponent.StartAnimation();
            }
        }
        /// <summary>
        /// Static, so it is shared by every instance and kept by the static ShowTutorialInGame
        /// between a show call and the later hide call.
        /// </summary>
        static CameraTutorialPanelInformation CurrentActivePanel;

        public void TutorialInGameActionZoneClick()
        {
            if (OnTutorialInGameActionZoneClick != null)
                OnTutorialInGameActionZoneClick();
        }
    }
}
