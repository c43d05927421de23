// Stand-in for Google Play Games' PlayGamesClientConfiguration and its Builder. No invitation or
// match ever arrives in the stand-in, so the delegates are only kept.
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        public InvitationReceivedDelegate InvitationDelegate { get; private set; }
        public MatchDelegate MatchDelegate { get; private set; }

        public class Builder
        {
            private readonly PlayGamesClientConfiguration _configuration = new PlayGamesClientConfiguration();

            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
            {
                _configuration.InvitationDelegate = invitationDelegate;
                return this;
            }

            public Builder WithMatchDelegate(MatchDelegate matchDelegate)
            {
                _configuration.MatchDelegate = matchDelegate;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return _configuration;
            }
        }
    }
}
