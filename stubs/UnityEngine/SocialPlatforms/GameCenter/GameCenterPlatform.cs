// Stand-in for Unity's GameCenterPlatform (there is no Game Center here).
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback)
        {
            callback?.Invoke(true);
        }
    }
}
