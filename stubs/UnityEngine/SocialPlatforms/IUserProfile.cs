// Stand-in for Unity's IUserProfile and UserState.
namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's enum has more states, such as Offline.
    /// </summary>
    public enum UserState
    {
        Online
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }
}
