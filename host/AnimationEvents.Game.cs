// The host's stand-in for the Game scene's animation clips: the events they fire (bubbles, flying text, hero, ladder).
using UnityEngine;

namespace Host
{
    public static partial class AnimationEvents
    {
        static partial void AddGameSceneEvents()
        {
            Animator.AddEvent("BubbleSpriteAnimationManagerComponent", "Create", null, "CreateAnimationComplete", 0.3f);
            Animator.AddEvent("BubbleSpriteAnimationManagerComponent", "Create", null, "OnCreteComplite", 0.3f);
            Animator.AddEvent("BubbleSpriteAnimationManagerComponent", "PulseFreeze", null, "FreezeExit", 1.5f);
            Animator.AddEvent("BubbleSpriteAnimationManagerComponent", "Blow", null, "OnBlowAnimationComplite", 0.4f);
            // The blow clip's end also reaches the bubble's OnBlowComplete, as the scene wires OnBlowComplete to it.
            Animator.AddEvent("BubbleSpriteAnimationManagerComponent", "Blow", null, "OnBlowComplete", 0.4f);
            Animator.AddEvent("FlyingTextComponent", "Fly", null, "CompleteAnimation", 1.5f);
            Animator.AddEvent("HeroSpriteStateManagerComponent", "PunchOnWall", null, "OnWallPunchAnimationComplite", 0.2f);
            // The ladder: State 1 (start) and 2 (continue) play the first part; 3 (continue) and 0 (stop) the second.
            Animator.AddEvent("LeaderBoardManagerComponent", "State", 1, "AnimationFirstPartEnd", 0.25f);
            Animator.AddEvent("LeaderBoardManagerComponent", "State", 2, "AnimationFirstPartEnd", 0.25f);
            foreach (var state in new[] { 3, 0 })
            {
                Animator.AddEvent("LeaderBoardManagerComponent", "State", state, "AnimationStay", 0f);
                Animator.AddEvent("LeaderBoardManagerComponent", "State", state, "AnimationSecondPartEnd", 0.25f);
            }
        }
    }
}
