/*
 * A leaderboard row that shows a score in one of three layouts: player name with avatar, score
 * only, or nothing. The chosen layout and the score are kept in its properties. In the player
 * layout the avatar comes from one of three sources: a supplied texture, a download of the given
 * image URL, or an avatar URL fetched for the user id and then downloaded. Each source ends by
 * building a sprite and setting the animator flag that shows the avatar. A collision listener
 * forwards the row to its event's handlers.
 */
using System.Collections;
using Syvitix.Assets.Code.Util.WWW;
using Syvitix.VkSocialPluginSharing;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI
{
    public class LeaderBoardUIElementComponent : MonoBehaviour
    {
        public Animator Animator;

        /// <summary>
        /// Animator bool that shows the avatar. It is set false before each new avatar is loaded
        /// and true once a sprite is in place.
        /// </summary>
        private const string AnimatorAvatarIsShowKey = "IsAvatarShow";

        public long Score { get; private set; }

        public LeaderBoardUIElementType LeaderBoardUiElementType { get; private set; }


        public Text ScoreTextWithPlayer;
        public Text ScoreTextWithoutPlayer;

        public Text NameTextWithPlayer;

        public GameObject WithPlayerContainer;
        public GameObject WithoutPlayerContainer;
        
        /// <summary>
        /// Gets a new sprite each time an avatar becomes ready, whether from a supplied texture or
        /// a finished download.
        /// </summary>
        public SpriteRenderer SpriteAvatar;

        public LeaderBoardElementEvent OnCollisionWithToxic;

        public void SetValueWithPlayer(long score, string name, string imageUrl, string userId, Texture2D texture2D)
        {
            LeaderBoardUiElementType = LeaderBoardUIElementType.WithAvatar;

            WithoutPlayerContainer.gameObject.SetActive(false);
            WithPlayerContainer.gameObject.SetActive(true);
            NameTextWithPlayer.text = name;
            ScoreTextWithPlayer.text = score.ToString();
            Score = score;
            // Reset first so a reused entry does not keep showing the previous avatar while the
            // new one loads, nor get it from a download still running.
            StopAllCoroutines();
            Animator.SetBool(AnimatorAvatarIsShowKey, false);
            if (texture2D != null)
            {
                var rect = new Rect(0, 0, texture2D.width, texture2D.height);
                // Pixels per unit come to width * 25 / 85, so every avatar ends up 85 / 25 = 3.4
                // units wide whatever its size. For example, a width of 170 gives 50 pixels per
                // unit and a sprite 3.4 units across.
                var scale = 85f/rect.width;
                SpriteAvatar.sprite = Sprite.Create(texture2D, rect, new Vector2(0.5f, 0.5f), 25f/scale);
                Animator.SetBool(AnimatorAvatarIsShowKey, true);
            }
            else if (!string.IsNullOrEmpty(imageUrl))
            {
                StartCoroutine(LoadImageFromUrl(imageUrl));
            }
            else
            {
                // With neither a texture nor a URL, the avatar URL is first looked up by user id.
                // An empty result leaves the avatar hidden.
                StartCoroutine(LoadImageUrlAndLoadImage(userId));
            }
        }

        private IEnumerator LoadImageUrlAndLoadImage(string userId)
        {
            yield return SocialSharingUtil.LoadUserAvatarUrl(userId, url =>
            {
                if(string.IsNullOrEmpty(url))
                    return;
                // Runs as a separate coroutine on this row, so StopAllCoroutines in the next
                // SetValueWithPlayer also stops it.
                StartCoroutine(LoadImageFromUrl(url));

            });
        }

        public void SetValueWithoutPlayer(long score)
        {
            LeaderBoardUiElementType = LeaderBoardUIElementType.WithoutAvatar;

            WithoutPlayerContainer.gameObject.SetActive(true);
            WithPlayerContainer.gameObject.SetActive(false);
            ScoreTextWithoutPlayer.text = score.ToString();
            Score = score;
        }

        /// <summary>
        /// Hides both containers only. Score and the score texts keep their earlier values, and the
        /// score argument is not read.
        /// </summary>
        public void SetValueWithoutAll(long score)
        {
            LeaderBoardUiElementType = LeaderBoardUIElementType.HideAll;
            WithoutPlayerContainer.gameObject.SetActive(false);
            WithPlayerContainer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hands this row to the event's handlers. Nothing happens when no event is assigned.
        /// </summary>
        public void OnCollisionWithToxicListener()
        {
            if (OnCollisionWithToxic != null)
                OnCollisionWithToxic.Invoke(this);
        }

        private IEnumerator LoadImageFromUrl(string url)
        {
            using (var cachedWww = new WWWCached(url))
            {
                yield return cachedWww;

                // On a download error the coroutine ends and the avatar stays hidden, as set
                // before the load started.
                if (!string.IsNullOrEmpty(cachedWww.Error))
                {
                    yield break;
                }

                var texture2D = cachedWww.Texture;
                var rect = new Rect(0, 0, texture2D.width, texture2D.height);
                var scale = 85f/rect.width;
                SpriteAvatar.sprite = Sprite.Create(texture2D, rect, new Vector2(0.5f, 0.5f), 25f/scale);
                Animator.SetBool(AnimatorAvatarIsShowKey, true);
            }

        }
    }
}
