/*
 * Sets up Google Play Games when the object starts. It builds a configuration with empty match and
 * invitation handlers, initializes the platform instance with it, and disables debug logging.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace Syvitix.VkSocialPluginSharing
{
    public class GooglePlaygamesAutoInit : MonoBehaviour
    {
        void Start()
        {

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .WithInvitationDelegate(InvitationDelegate)
                .WithMatchDelegate(MatchDelegate).Build();

            PlayGamesPlatform.InitializeInstance(config);

			PlayGamesPlatform.DebugLogEnabled = false;
        }

        /// <summary>
        /// Match and invitation callbacks are accepted but ignored.
        /// </summary>
        void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch)
        {
        }

        private void InvitationDelegate(Invitation invitation, bool shouldAutoAccept)
        {
        }
    }
}
