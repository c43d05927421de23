namespace Syvitix.Assets.Code.Component.SharedUi.ScoreCounter
{
    using Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI;
    using Syvitix.Assets.Code.Util;
    using Syvitix.Assets.Code.Util.Achievements;
    using Syvitix.VkSocialPluginSharing;

    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The score counter component.
    /// </summary>
    public class ScoreCounterComponent : ScoreCounterComponentAbstract
    {
        #region Fields

        /// <summary>
        /// The total score text.
        /// </summary>
        public Text TotalScoreText;

        /// <summary>
        /// The current score text.
        /// </summary>
        public Text CurrentScoreText;

        /// <summary>
        /// The high score text.
        /// </summary>
        public Text HighScoreText;

        /// <summary>
        /// The fly count text.
        /// </summary>
        public Text FlyCountText;

        /// <summary>
        /// The animator.
        /// </summary>
        public Animator Animator;

        /// <summary>
        /// The animator is show key.
        /// </summary>
        public const string AnimatorIsShowKey = "IsShow";

        /// <summary>
        /// The animator is game state key.
        /// </summary>
        public const string AnimatorIsGameStateKey = "IsGameState";

        /// <summary>
        /// The animator fly count key.
        /// </summary>
        private const string AnimatorFlyCountKey = "FlyCount";

        /// <summary>
        /// The negative color.
        /// </summary>
        public Color32 NegativeColor;

        /// <summary>
        /// The positive color.
        /// </summary>
        public Color32 PositiveColor;

        /// <summary>
        /// The text current mask.
        /// </summary>
        private static string TextCurrentMask;

        /// <summary>
        /// The text high mask.
        /// </summary>
        private static string TextHighMask;

        /// <summary>
        /// The value length.
        /// </summary>
        private const int ValueLength = 11;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static IScoreCounterComponent Instance { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The start.
        /// </summary>
        private void Start()
        {
            // The format strings are built once per Start. The trailing "{0}" is placed as an
            // argument so it survives this first Format and is filled later with the score.
            TextCurrentMask = string.Format("<size=95>{0}: </size>{1}", Translations.GetTranslations("TOP_SCORE"), "{0}");
            TextHighMask = string.Format("<size=75>{0}: </size>{1}", Translations.GetTranslations("TOP_BEST"), "{0}");

            Instance = this;
            // LoadScore runs after Instance is set, so anything it triggers can already reach this
            // counter.
            this.LoadScore();
        }

        /// <summary>
        /// The show.
        /// </summary>
        public override void Show()
        {
            this.Animator.SetBool(AnimatorIsShowKey, true);
        }

        /// <summary>
        /// The hide.
        /// </summary>
        public override void Hide()
        {
            this.Animator.SetBool(AnimatorIsShowKey, false);
        }

        /// <summary>
        /// The inc eated fly count.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public override void IncEatedFlyCount(int value)
        {
            // At int.MaxValue the total is no longer increased, and this is checked only before
            // adding. A large value near the cap can still overflow.
            if (this.AllScore == int.MaxValue)
            {
                return;
            }

            // The previous value is kept before adding, so the base class can see the change.
            this.LastAllScoreValue = this.AllScore;
            this.AllScore += value;

            // Achievements are checked again on every increase; the posting helper is left to
            // handle repeats.
            this.TryReportAchievementOnAllScore(this.AllScore);
        }

        /// <summary>
        /// The show game state.
        /// </summary>
        public override void ShowGameState()
        {
            this.Animator.SetBool(AnimatorIsGameStateKey, true);
        }

        /// <summary>
        /// The show main state.
        /// </summary>
        public override void ShowMainState()
        {
            this.Animator.SetBool(AnimatorIsGameStateKey, false);
        }

        /// <summary>
        /// The show fly count.
        /// </summary>
        /// <param name="count">
        /// The count.
        /// </param>
        public override void ShowFlyCount(int count)
        {
            // A count of zero takes the negative colour and shows "0" without a plus sign.
            if (count > 0)
            {
                FlyCountText.color = PositiveColor;
                FlyCountText.text = string.Format("+{0}", count);
            }
            else
            {
                FlyCountText.color = NegativeColor;
                FlyCountText.text = count.ToString();
            }

            // A trigger rather than a bool, so each call plays the pop animation once.
            this.Animator.SetTrigger(AnimatorFlyCountKey);
        }

        /// <summary>
        /// The current score change.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        protected override void CurrentScoreChange(int value)
        {
            // While reloading, the current score is set again without adding that difference to
            // the lifetime total.
            if (!this.IsRelod)
            {
                // Only the difference is added. Going from 40 to 55 adds 15 to TotalScore.
                this.TotalScore += this.CurrentScore - this.LastCurrentScoreValue;
            }

            this.LastCurrentScoreValue = this.CurrentScore;
            
            // A score equal to the best is not posted; only a strictly higher score becomes the
            // new best.
            if (this.CurrentScore > this.HighScore)
            {
                this.HighScore = this.CurrentScore;
                if (SocialSharingUtil.IsInit())
                {
                    StartCoroutine(SocialSharingUtil.PostScore(this.HighScore));
                }
            }
            
            if (LeaderBoardManagerComponent.Instance != null)
            {
                // A negative score would wrap around to a very large uint here.
                LeaderBoardManagerComponent.Instance.SetTargetNumber((uint)this.CurrentScore);
            }
        }

        /// <summary>
        /// The try report achievement on all score.
        /// </summary>
        /// <param name="allScore">
        /// The all score.
        /// </param>
        private void TryReportAchievementOnAllScore(int allScore)
        {
            // Only the highest tier reached is posted in one call. 3500 posts Banquet, not Dinner
            // or Launch.
            if (allScore >= 10000)
            {
                StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Feast));
            }
            else if (allScore >= 3000)
            {
                StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Banquet));
            }
            else if (allScore >= 500)
            {
                StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Dinner));
            }
            else if (allScore >= 100)
            {
                StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Launch));
            }

            // This runs on every call, including below 100, to retry achievements that were queued
            // earlier.
            StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
        }

        /// <summary>
        /// The update current score text.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        protected override void UpdateCurrentScoreText(int value)
        {
            CurrentScoreText.text = string.Format(TextCurrentMask, value);
        }

        /// <summary>
        /// The update total score text.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        protected override void UpdateTotalScoreText(int value)
        {
            TotalScoreText.text = value.ToString();
        }

        /// <summary>
        /// The update high score text.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        protected override void UpdateHighScoreText(int value)
        {
            HighScoreText.text = string.Format(TextHighMask, value);
        }

        /// <summary>
        /// The on destroy.
        /// </summary>
        private void OnDestroy()
        {
            // Saving happens on destroy, on pause and on quit, because mobile platforms may kill
            // the app without calling quit.
            this.SaveScore();
        }

        /// <summary>
        /// The on application pause.
        /// </summary>
        /// <param name="pauseStatus">
        /// The pause status.
        /// </param>
        private void OnApplicationPause(bool pauseStatus)
        {
            // Saves only when going into the background, not when coming back.
            if (pauseStatus)
            {
                this.SaveScore();
            }
        }

        /// <summary>
        /// The on application quit.
        /// </summary>
        private void OnApplicationQuit()
        {
            this.SaveScore();
        }

        #endregion
    }
}
