/*
 * Describes a scene: its name, the type of its scene manager, and an optional static event manager
 * type that stays null when not given. All three are set once in the constructor.
 */
using System;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.Scene
{
    public class SceneAttr : EnumAttr
    {
        public SceneAttr(string sceneName, Type sceneManagerType, Type staticEventManagerType = null)
        {
            StaticEventManagerType = staticEventManagerType;
            SceneName = sceneName;
            SceneManagerType = sceneManagerType;
        }

        public string SceneName { get; private set; }
        public Type SceneManagerType { get; private set; }
        public Type StaticEventManagerType { get; private set; }
    }
}
