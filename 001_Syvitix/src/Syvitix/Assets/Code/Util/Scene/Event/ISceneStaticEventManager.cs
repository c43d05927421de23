/*
 * Shows and hides a loading message on behalf of a scene.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Util.Scene.Event
{
  public interface ISceneStaticEventManager
  {
    void ShowLoadingMessage();
    void HideLoadingMessage();
  }
}
