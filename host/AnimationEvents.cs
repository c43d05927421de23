// The host's stand-in for the animation clips: which animation events the clips fire when an Animator parameter changes.
using UnityEngine;

namespace Host
{
    public static partial class AnimationEvents
    {
        public static void Register()
        {
            Animator.ClearEvents();
            Animator.AddEvent("WallManagerComponent", "IsOpened", true, "OnWallOpenedBegin", 0f);
            Animator.AddEvent("WallManagerComponent", "IsOpened", true, "OnWallOpened", 0.5f);
            Animator.AddEvent("WallManagerComponent", "IsOpened", false, "OnWallClosedBegin", 0f);
            Animator.AddEvent("WallManagerComponent", "IsOpened", false, "OnWallsHitting", 0.4f);
            Animator.AddEvent("WallManagerComponent", "IsOpened", false, "OnWallClosed", 0.5f);
            AddGameSceneEvents();
            AddHeroScenesEvents();
            AddSharedUiEvents();
        }

        // Each group of scenes declares its clips' events in a file of its own.
        static partial void AddGameSceneEvents();
        static partial void AddHeroScenesEvents();
        static partial void AddSharedUiEvents();
    }
}
