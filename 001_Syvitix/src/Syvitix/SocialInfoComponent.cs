/*
 * Shows the logged-in social user's name and avatar while enabled, tracking login changes through
 * SocialManager.OnLoginStatusChanged. Enabling subscribes, hides the content and checks the
 * status. Logging out hides the content, and logging in restarts the loading coroutine. Loading
 * sets a default avatar, fetches user info through a callback, fills in the name and shows the
 * content, then downloads the avatar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix
{
    public class SocialInfoComponent : MonoBehaviour
    {
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Image _avatarImage;
        [SerializeField]
        private Texture2D _defaultAvatarTexture;
        [SerializeField]
        private GameObject _contentContainer;

        private Coroutine _loadSocialInfoRoutine;

        private void OnEnable()
        {
            SocialManager.Instance.OnLoginStatusChanged += UpdateSocialStatus;
            _contentContainer.SetActive(false);
            UpdateSocialStatus();
        }

        private void UpdateSocialStatus()
        {
            var isLogin = SocialManager.Instance.IsLogined();
            // Nothing changes when visibility already matches the login state. While a load is
            // still running the content is hidden, so another login event restarts the load.
            if (_contentContainer.activeSelf == isLogin)
            {
                return;
            }

            if (!isLogin)
            {
                _contentContainer.SetActive(isLogin);
                return;
            }

            // Only one load runs at a time; the previous routine is stopped before a new one
            // starts.
            if (_loadSocialInfoRoutine != null)
            {
                StopCoroutine(_loadSocialInfoRoutine);
            }

            _loadSocialInfoRoutine = StartCoroutine(LoadSocialInfoAsync());
        }

        private IEnumerator LoadSocialInfoAsync()
        {
            _avatarImage.sprite = Sprite.Create(_defaultAvatarTexture, new Rect(0, 0, _defaultAvatarTexture.width, _defaultAvatarTexture.height), new Vector2(0.5f, 0.5f));
            ISocialUserInfo userInfo = null;
            yield return SocialManager.Instance.LoadUserInfo((result) =>
            {
                userInfo = result;
            });

            // Without user info the content stays hidden, showing only the default avatar set
            // above.
            if (userInfo == null)
            {
                yield break;
            }

            _nameText.text = string.Format("{0} {1}", userInfo.FirstName, userInfo.LastName);
            _contentContainer.SetActive(true);
            yield return LoadAvatarAsync(userInfo.Avatar200Url);
        }

        private IEnumerator LoadAvatarAsync(string url)
        {
            using (var www = new WWW(url))
            {
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("Social info component " + www.error);
                    yield break;
                }

                // The sprite uses a fixed 200x200 rect from the downloaded texture, which the
                // Avatar200Url image is expected to fill.
                _avatarImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, 200, 200), new Vector2(0.5f, 0.5f));
            }
        }

        private void OnDisable()
        {
            SocialManager.Instance.OnLoginStatusChanged -= UpdateSocialStatus;
        }
    }
}
