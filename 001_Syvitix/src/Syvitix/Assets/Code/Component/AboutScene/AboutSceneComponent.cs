/*
 * Drives the About screen's exit. OnShow points the shared Done and hardware-back handlers at this
 * scene, and either one starts a coroutine that closes the wall, reopens the previous scene and
 * then tears the About scene down. Init completes at once.
 */
using System.Collections;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Util.Coroutine;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Syvitix.Assets.Code.Component.AboutScene
{
    public class AboutSceneComponent : MonoBehaviour, ISceneManager
    {
        public GameObject SceneContent;

        public void OnShow()
        {
            SharedUiManager.Instance.HideSettingsButton();
            SharedUiManager.Instance.ShowDoneButton();

            // Assigning rather than adding replaces whatever handlers the previous screen left on
            // the shared UI.
            SharedUiManager.Instance.OnDoneMenuClick = OnDoneClick;
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;
        }

        private void OnHardWareBackClick()
        {
            OnDoneClick();
        }

        private void OnDoneClick()
        {
            StartCoroutine(NavigateToSettingsAsync());
        }

        private IEnumerator NavigateToSettingsAsync()
        {
            var eventSystem = EventSystem.current;
            // Clearing the selection and disabling the EventSystem blocks UI clicks for the whole
            // transition; input comes back only after the wall reopens.
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;

            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas, null));
            yield return StartCoroutine(WallManagerComponent.Instance.Open());

            eventSystem.enabled = true;

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Assets.Code.Util.Scene.Scene.About);
        }

        public void OnHide()
        {
        }

        public IEnumerator Init()
        {
            return new EmptyCoroutine();
        }
    }
}
