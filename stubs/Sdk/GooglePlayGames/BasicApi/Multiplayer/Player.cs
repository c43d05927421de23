// Stand-in for Google Play Games' Player: a loaded user profile.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Player : PlayGamesUserProfile
    {
        public Player(string userName, string id, string avatarUrl)
            : base(userName, id, avatarUrl)
        {
        }
    }
}
