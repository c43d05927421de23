/*
 * Shows and removes the game scene's loading indicator by passing a fixed text key to
 * LoadingFlyComponent and later destroying it.
 */
using Syvitix.Assets.Code.Component.MainScene.LoadingFly;
using Syvitix.Assets.Code.Util.Scene.Event;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene
{
    public class GameSceneStaticEventManager : ISceneStaticEventManager
    {
        public const string LoadingTextKey = "GAMESCENE_LOAD_LEADERBOARD";

        public void ShowLoadingMessage()
        {
            LoadingFlyComponent.AddFly(LoadingTextKey);
        }

        public void HideLoadingMessage()
        {
            LoadingFlyComponent.DestroyLoadingFly();
        }
    }
}
