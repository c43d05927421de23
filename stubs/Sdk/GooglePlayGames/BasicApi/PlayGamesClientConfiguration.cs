// Stand-in for Google Play Games' PlayGamesClientConfiguration and its Builder. No invitation or
// match ever arrives in the stand-in, so the delegates are not kept.
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            private readonly PlayGamesClientConfiguration _configuration = new PlayGamesClientConfiguration();

            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
            {
                return this;
            }

            public Builder WithMatchDelegate(MatchDelegate matchDelegate)
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return _configuration;
            }
        }
    }
}
