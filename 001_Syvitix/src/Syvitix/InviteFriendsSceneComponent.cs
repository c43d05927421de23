/*
 * Runs the invite-friends scene. Init fetches up to 50 friends from SocialManager, and OnShow
 * fills the list adapter and binds the shared Done and hardware back actions. Going back closes
 * the walls, reopens the previous scene, opens the walls again and destroys this scene. Init has
 * to finish before OnShow, or the scene leaves at once.
 */
using System.Collections;
using Syvitix.Assets.Code.Component;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Syvitix
{
    public class InviteFriendsSceneComponent : MonoBehaviour, ISceneManager
    {
        public GameObject SceneContent;
        public GameObject ScenePanel;
        [SerializeField]
        private FriendsListItemsAdapter _friendsListItemsAdapter;
        private ISocialUserInfoList _socialUserInfoList;
        private const int DefaultLoadCount = 50;

        public IEnumerator Init()
        {
            // The callback only stores the result, and OnShow reads it later.
            yield return SocialManager.Instance.GetFrinedsAsync(DefaultLoadCount, 0, result =>
            {
                _socialUserInfoList = result;
            });
        }

        public void OnHide()
        {
        }

        void OnHardWareBackClick()
        {
            NavigateBack();
        }

        public void OnShow()
        {
            // When no friend list has arrived, the scene navigates back instead of filling the
            // adapter.
            if (_socialUserInfoList == null)
            {
                NavigateBack();
                return;
            }

            _friendsListItemsAdapter.Init(_socialUserInfoList);
            SharedUiManager.Instance.ShowDoneButton();
            // Both the Done button and the hardware back button lead to the same NavigateBack.
            SharedUiManager.Instance.OnDoneMenuClick = NavigateBack;
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;
        }

        private void NavigateBack()
        {
            StartCoroutine(NavigateBakcAsync());
        }

        private IEnumerator NavigateBakcAsync()
        {
            // The selection is cleared and input is turned off for the whole transition, so no
            // second click can start another navigation.
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.2f);
            // The previous scene is loaded into the main scene's static canvases without a
            // progress callback.
            yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas, null));
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            // The content is destroyed only after the walls have reopened, and then SceneLoader
            // destroys the InviteFriendsScene entry.
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.InviteFriendsScene);
        }
    }
}
