// Stand-in for Unity's IAchievement.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }
}
