/*
 * Drives the booted game through its social features: VK login and logout, joining the group,
 * inviting friends, paging through the friend list, and the Play Games leaderboard and
 * achievements. Each test steps named UI actions through Player, then checks visible Text objects,
 * plugin state, or console output captured with Output. The constructor points the time host at a
 * free port where no server listens, so the server clock stays unknown.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Host;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Util.Achievements;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.Scene;
using Syvitix.VkSocialPluginSharing;
using UnityEngine;
using UnityEngine.UI;
using VkPlugin;
using Xunit;

namespace Syvitix.Tests
{
    [Collection("Engine")]
    public class SocialTests
    {
        /// <summary>
        /// The group the tests expect to be joined, and whose id appears in the group page address.
        /// </summary>
        private const int GroupId = 100000001;

        public SocialTests()
        {
            // No time server: the server clock stays unknown, so no time-based offer comes between these jobs.
            HostMap.Set("time.example", TestGame.FreePort());
        }

        private static string TextOf(string objectName)
        {
            // Returns the text of the first Text object with that name, or null when there is
            // none; the logout check relies on the null to see that the profile name is gone.
            return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.name == objectName).Select(t => t.text).FirstOrDefault();
        }

        /// <summary>
        /// Console.Out is swapped for a buffer while run executes and restored in finally, so a
        /// step that throws cannot leave later tests writing into the buffer.
        /// </summary>
        private static string Output(Action run)
        {
            var previous = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { run(); } finally { Console.SetOut(previous); }
            return output.ToString();
        }

        private static void OpenScene(Scene scene)
        {
            // The scene change runs as a coroutine, and Settle lets it finish before any assertion
            // looks at the new scene.
            CoroutineStarter.StartCoroutine(SceneLoader.OpenNextScene(scene, MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));
            Player.Settle();
        }

        private static void ScrollTo(ScrollRect scrollRect, float y)
        {
            // Moves the content and raises onValueChanged directly with the same position, then
            // settles so the handlers that load rows can finish.
            scrollRect.content.anchoredPosition = new Vector2(0, y);
            scrollRect.onValueChanged.Invoke(new Vector2(0, y));
            Player.Settle();
        }

        [Fact]
        public void SettingsLogsOutAndInAndTheProfileBadgeFollows()
        {
            TestGame.Boot(loggedIn: true);
            Player.Step("SharedUiManager.SettingsClick");
            Assert.Equal("Log out", TextOf("VkLoginLogoutText"));
            Assert.Equal("Stand-in User", TextOf("ProfileName"));
            // The avatar image is found once and kept, so the later check looks at the same object
            // after logging out and back in.
            var avatar = UnityEngine.Object.FindObjectsOfType<Image>().Single(i => i.gameObject.name == "_avatarImage");
            Assert.Equal("DefaultAvatar", avatar.sprite.name);

            // The same button toggles the login: the first click logs out and removes the profile
            // name, and the second click logs back in.
            Player.Step("SettingsSceneComponent.OnLoginLogoutButtonClick");
            Assert.False(VkSender.LoggedIn);
            Assert.Equal("Log in", TextOf("VkLoginLogoutText"));
            Assert.Null(TextOf("ProfileName"));

            Player.Step("SettingsSceneComponent.OnLoginLogoutButtonClick");
            Assert.True(VkSender.LoggedIn);
            Assert.Equal("Log out", TextOf("VkLoginLogoutText"));
            Assert.Equal("Stand-in User", TextOf("ProfileName"));
            // After logging back in, the test expects the avatar sprite's pivot x to be 100.
            Assert.Equal(100f, avatar.sprite.pivot.x);
        }

        [Fact]
        public void GroupButtonLogsInConfirmsJoinsAndOpensTheGroupPage()
        {
            TestGame.Boot(loggedIn: true);
            // The player starts logged out, so the click must log in before asking to join.
            VkSender.LoggedIn = false;

            Player.Step("VkGroupButtonComponent.OnClick");
            Assert.True(VkSender.LoggedIn);
            Assert.Equal("Join our group?", TextOf("ContentText"));
            // Confirming joins the group and opens its page; afterward the done button must not be
            // showing.
            Player.Step("DialogConfirmComponent.OnConfirmClick=true");

            Assert.Contains(GroupId, VkSender.Groups);
            Assert.Equal("http://vk.com/public" + GroupId, Application.OpenedUrls.Last());
            Assert.False(SharedUiManager.Instance.ButtonDoneComponent.Animator.GetBool("IsShow"));
        }

        [Fact]
        public void SummaryGroupPromptJoinsAndUnlocksDog()
        {
            TestGame.Boot(loggedIn: true);
            // The try count starts at 9 before Summary opens; accepting the prompt there joins the
            // group, unlocks Dog and makes it the current hero.
            Preferences.JoinOurGroupTryCount = 9;
            OpenScene(Scene.Summary);

            Player.Step("DialogBaseComponent.OkClickAction");

            Assert.Contains(GroupId, VkSender.Groups);
            Assert.Contains(HeroName.Dog, Preferences.OpenedHeroes);
            Assert.Equal(HeroName.Dog, Preferences.CurrentHeroName);
        }

        [Fact]
        public void InviteFriendsListsNamesAndInvitesWithTheTranslatedText()
        {
            TestGame.Boot(loggedIn: true);
            Player.Step("SharedUiManager.SettingsClick");
            Player.Step("SettingsSceneComponent.OnInviteFriendsButtonClick");
            // The invite scene opens on top of MainScene, as the list of loaded scenes shows both.
            Assert.Equal(new[] { "MainScene", "InviteFriendsScene" }, TestGame.Scenes());
            Assert.Contains("Friend 3", UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.text));

            var scrollRect = UnityEngine.Object.FindObjectOfType<ScrollRect>();
            var row = UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.text == "Friend 3").GetComponentInParent<Button>();
            // The row click and the scroll to 1000 run inside Output so the plugin's log line for
            // the invitation is captured.
            var output = Output(() => { row.onClick.Invoke(); ScrollTo(scrollRect, 1000); });

            // Friend 3 is invited under id 1003, with the translated invitation text.
            Assert.Contains("[VK] invitation sent to 1003: Play Sticky with me!", output);
            // While scrolled away, every button found is interactable. Scrolling back to 0 shows
            // the invited row disabled, so the invited state is kept for that friend when the row
            // returns to view.
            Assert.All(UnityEngine.Object.FindObjectsOfType<Button>(), b => Assert.True(b.interactable));
            ScrollTo(scrollRect, 0);
            Assert.False(UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.text == "Friend 3").GetComponentInParent<Button>().interactable);
        }

        [Fact]
        public void FriendsPagingRetriesAFailedPageAndStopsAtTheEnd()
        {
            TestGame.Boot(loggedIn: true);
            Player.Step("SharedUiManager.SettingsClick");
            Player.Step("SettingsSceneComponent.OnInviteFriendsButtonClick");
            var scrollRect = UnityEngine.Object.FindObjectOfType<ScrollRect>();

            // Scrolling to 4600 while logged out makes that page request fail. After logging in,
            // scrolling to 4700 must request the page again and bring Friend 57 into view.
            VkSender.LoggedIn = false;
            ScrollTo(scrollRect, 4600);
            VkSender.LoggedIn = true;
            ScrollTo(scrollRect, 4700);
            Assert.Contains("Friend 57", UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.text));

            // Near the end of the list, scrolling to 11000 and back to 10900 must send exactly one
            // friends request. Requests are counted by splitting the log on the tag, since n
            // pieces mean n−1 occurrences. Friend 119 then shows.
            var output = Output(() =>
            {
                ScrollTo(scrollRect, 11000);
                ScrollTo(scrollRect, 10900);
            });
            Assert.Equal(1, output.Split("TAG.getAvialableFriends").Length - 1);
            Assert.Contains("Friend 119", UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.text));
        }

        [Fact]
        public void MenuAndSummarySignInPostTheScoreAndOpenLeaderboardAndAchievements()
        {
            TestGame.Boot(loggedIn: true);
            // Signing out first checks that the leaderboard click signs in by itself before
            // showing the leaderboard UI with the high score 4321.
            SocialSharingUtil.SignOut();
            Preferences.HighScore = 4321;

            var output = Output(() => Player.Step("MenuSceneComponent.OnLeaderBoardClick"));
            Assert.True(SocialSharingUtil.IsInit());
            Assert.Contains("PlayGames leaderboard UI YOUR_LEADERBOARD_ID: Local Player 4321", output);

            Assert.Contains("PlayGames achievements UI", Output(() => Player.Step("MenuSceneComponent.OnAchievmentsClick")));

            // Signing out again checks that the achievements button in the summary scene also
            // signs in first.
            SocialSharingUtil.SignOut();
            OpenScene(Scene.Summary);
            Assert.Contains("PlayGames achievements UI", Output(() => Player.Step("SummarySceneComponent.AchievmentsClick")));
            Assert.True(SocialSharingUtil.IsInit());
        }

        [Fact]
        public void AchievementsThatFailToPostAreRetriedAtBoot()
        {
            TestGame.Boot(loggedIn: true);
            // Signing the platform out makes both posts fail, so both achievements stay in the
            // unsent list in the order they were posted.
            PlayGamesPlatform.Instance.SignOut();
            CoroutineStarter.StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Feast));
            CoroutineStarter.StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Banquet));
            Player.Settle();
            Assert.Equal(new[] { Achievment.Feast, Achievment.Banquet }, Preferences.NotSendOpenedAchievmentList);

            // The data is saved, the engine is reset, and Player starts again without
            // UseFreshData. The next boot therefore reads the saved unsent list and must post both
            // achievements and empty it.
            Preferences.Save();
            Engine.Reset();
            Application.persistentDataPath = Application.persistentDataPath;
            Player.Start();

            Assert.Empty(Preferences.NotSendOpenedAchievmentList);
            AssertPosted(Achievment.Feast);
            AssertPosted(Achievment.Banquet);
        }

        private static void AssertPosted(Achievment achievement)
        {
            // An achievement counts as posted when the platform reports it under its Google Play
            // id at 100 percent or more.
            UnityEngine.SocialPlatforms.IAchievement[] posted = null;
            PlayGamesPlatform.Instance.LoadAchievements(a => posted = a);
            Assert.Contains(posted, a => a.id == achievement.GetGooglePlayId() && a.percentCompleted >= 100);
        }
    }
}
