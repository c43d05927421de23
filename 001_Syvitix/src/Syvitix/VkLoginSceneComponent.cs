/*
 * Runs the login screen's one action. After a successful VK login it blocks input, closes the wall
 * and swaps the login scene for the menu in the navigation stack. It then shows the score and
 * logo, reopens the wall and tears the login scene down. A failed login leaves the screen as it
 * is.
 */
using System.Collections;
using Syvitix.Assets.Code.Component;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.MenuScene.Logo;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Util.Coroutine;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Syvitix
{
    /// <summary>
    /// Login screen shown at boot when the VK user is not logged in; a successful login goes on to
    /// the menu.
    /// </summary>
    public class VkLoginSceneComponent : MonoBehaviour, ISceneManager
    {
        public GameObject SceneContent;

        public IEnumerator Init()
        {
            return new EmptyCoroutine();
        }

        public void OnShow()
        {
            SharedUiManager.Instance.HideDoneButton();
            SharedUiManager.Instance.HideSettingsButton();
            // On this screen the hardware back button quits the app.
            SharedUiManager.Instance.OnHardWareBackClick = Application.Quit;
        }

        public void OnHide()
        {
        }

        public void OnLoginClick()
        {
            StartCoroutine(LoginAsync());
        }

        private IEnumerator LoginAsync()
        {
            yield return StartCoroutine(SocialManager.Instance.LoginAsync());
            if (!SocialManager.Instance.IsLogined())
            {
                yield break;
            }

            // Back no longer quits once the transition starts, and input stays disabled until the
            // menu is ready, so no click lands mid-switch.
            SharedUiManager.Instance.OnHardWareBackClick = null;
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            // The login screen is not a back target: the menu replaces it at the bottom of the
            // stack.
            SceneLoader.RemoveSceneFromNavigationStack();
            yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.Menu, MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));
            ScoreCounterComponent.Instance.Show();
            LogoComponent.Instance.Show();
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            // The login content and scene are destroyed only after the menu is open and input is
            // restored.
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.VkLoginScene);
        }
    }
}
