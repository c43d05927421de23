/*
 * Scrolls the game background in step with the leaderboard. Each frame while wall scrolling is
 * enabled, any downward move of the leaderboard since the last recorded position moves this object
 * down by a fifth of it and the wall by the full amount. The element container is wrapped upward
 * when it falls too low. The leaderboard's OnAnimationStay callback resets the reference position
 * to 0.
 */
using Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.GameScene.Background
{
    public class BackgroundComponent : MonoBehaviour
    {
        public static BackgroundComponent Instance { get; set; }
        public float OneStayShift = 0.82f;

        public Animator Animator;
        private const string AnimatorIsRunKey = "IsRun";
        private float _lastLeaderBoardPositionY = 0f;
        /// <summary>
        /// Parallax factor: a leaderboard drop of 5 moves the background by 1 while the wall moves
        /// by 5.
        /// </summary>
        private float _speedMultipler = 0.2f;

        public LeaderBoardManagerComponent LeaderBoardManagerComponent;

        private float ContainerTopPosition;
        private float ContainerBotPosition = -10.69f;
        public Transform ContainerTransform;

        private void Start()
        {
            Instance = this;
            LeaderBoardManagerComponent.OnAnimationStay = OnAnimationStay;
            _lastLeaderBoardPositionY = 0f;
        }

        private void OnAnimationStay()
        {
            _lastLeaderBoardPositionY = 0f;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void Update()
        {
            if (!PreferencesUtil.Preferences.IsWallScrollEnable)
            {
                return;
            }

            // Upward moves are ignored and the reference is not updated, so scrolling resumes only
            // once the leaderboard falls below the last recorded y.
            if (_lastLeaderBoardPositionY < LeaderBoardManagerComponent.gameObject.transform.localPosition.y)
            {
                return;
            }

            var LeaderBoardDiff = Mathf.Abs(_lastLeaderBoardPositionY - LeaderBoardManagerComponent.gameObject.transform.localPosition.y);

            _lastLeaderBoardPositionY =
                LeaderBoardManagerComponent.gameObject.transform.localPosition.y;
            gameObject.transform.localPosition -= new Vector3(0f, LeaderBoardDiff * _speedMultipler, 0f);

            WallManagerComponent.Instance.AddPositionY(-LeaderBoardDiff);
            
            CheckToShiftElements();
        }

        void CheckToShiftElements()
        {
            if (ContainerTransform.transform.position.y < ContainerBotPosition)
            {
                // With ContainerTopPosition at its default 0 the shift is 10.69, so a container at
                // -11 moves to -0.31.
                var shiftingValue = Mathf.Abs(ContainerBotPosition) + Mathf.Abs(ContainerTopPosition);

                ContainerTransform.gameObject.transform.position += new Vector3(0f, shiftingValue, 0f);
            }
        }

        public void Run()
        {
        }

        public void StopRun()
        {
        }
    }
}
