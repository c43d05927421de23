/*
 * Routes shared UI input to whichever scene logic subscribes: button handlers and the hardware
 * back key fire public Action fields, which do nothing while unset, and subscribers can replace or
 * restore those fields at any time. The class also shows and hides the pause menu and top content
 * through their CanvasGroups, and passes show and hide calls on to the Done and Settings buttons.
 * Instance is set only in Start, so other code can reach this manager through the static property
 * only after it has started. Start also subscribes to the play/pause button and begins with the
 * pause menu hidden.
 */
using Syvitix.Assets.Code.Component.SharedUi.ButtonPlayPause;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using ButtonDoneComponent = Syvitix.Assets.Code.Component.SharedUi.ButtonDone.ButtonDoneComponent;

namespace Syvitix.Assets.Code.Component.SharedUi
{
    public class SharedUiManager : MonoBehaviour
    {
        public Action OnSettingsClick;
        public Action OnPauseMenuClick;
        public Action OnDoneMenuClick;
        public Action OnHardWareBackClick;
        public Action OnPlayClick;

        public CanvasGroup PauseMenuContetn;
        public CanvasGroup MenTopContetn;
        public ButtonPlayPauseComponent PlayPauseComponent;
        public SettingsButtonComponent SettingsButtonComponent;
        public ButtonDoneComponent ButtonDoneComponent;
        public static SharedUiManager Instance { get; private set; }

        #region init

        private void Start()
        {
            Instance = this;
            PlayPauseComponent.OnClick += OnPlayPauseButtonClick;
            HidePauseMenu();
        }

        private void Update()
        {
            // Escape is how Unity reports the Android hardware back key; the macOS editor also
            // passes this check, so Escape there takes the same path.
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                // Back is ignored while Time.timeScale is zero, so a paused game does not react to
                // it.
                if (Input.GetKeyUp(KeyCode.Escape)
                    && Time.timeScale > 0)
                {
                    Debug.Log("Hardware -> back button click");
                    if (OnHardWareBackClick != null)
                        OnHardWareBackClick();
                }

            }
        }
        #endregion


        #region click
        public void DoneClick()
        {
            if (OnDoneMenuClick != null)
                OnDoneMenuClick();
        }

        public void PauseMenuClick()
        {
            if (OnPauseMenuClick != null)
                OnPauseMenuClick();
        }

        private void OnPlayPauseButtonClick(bool isPause)
        {
            // Only the resume case is handled; when the button reports a pause, this class does
            // nothing.
            if (isPause == false)
            {
                HidePauseMenu();
                if (OnPlayClick != null)
                    OnPlayClick();
            }
        }


        public void SettingsClick()
        {
            if (OnSettingsClick != null)
                OnSettingsClick();
        }

        #endregion

        #region Change Ui State
        public void ShowDoneButton()
        {
            ButtonDoneComponent.Show();
        }

        public void HideDoneButton()
        {
            ButtonDoneComponent.Hide();
        }

        public void ShowPauseMenu()
        {
            PauseMenuContetn.alpha = 1;
            PauseMenuContetn.interactable = true;
            PauseMenuContetn.blocksRaycasts = true;
            // This only clicks the play/pause button; the menu is hidden again solely through
            // OnPlayPauseButtonClick, when that button reports isPause false.
            PlayPauseComponent.Click();
            // The top content stays visible but cannot be pressed while the pause menu is open,
            // and HidePauseMenu makes it interactive again.
            MenTopContetn.interactable = false;
        }

        public void ShowSettingsButton()
        {
            SettingsButtonComponent.Show();
        }

        public void HideSettingsButton()
        {
            SettingsButtonComponent.Hide();
        }

        public void HidePauseMenuAndPlay()
        {
            PlayPauseComponent.Click();
        }

        public void HidePauseMenu()
        {
            PauseMenuContetn.alpha = 0;
            PauseMenuContetn.interactable = false;
            // With blocksRaycasts off, touches pass through the invisible menu to whatever lies
            // beneath it.
            PauseMenuContetn.blocksRaycasts = false;
            MenTopContetn.interactable = true;
        }
        #endregion

    }
}
