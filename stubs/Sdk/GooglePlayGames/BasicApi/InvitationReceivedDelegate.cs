using GooglePlayGames.BasicApi.Multiplayer;

// Stand-in for Google Play Games' InvitationReceivedDelegate.
namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
