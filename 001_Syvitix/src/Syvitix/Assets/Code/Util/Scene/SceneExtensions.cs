/*
 * Reads the attribute attached to a scene as a SceneAttr; the as-cast returns null when that
 * attribute is of another type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Syvitix.Assets.Code.Util.Scene
{
    public static class Test
    {
        public static bool TestA()
        {
            return false;
        }
    }

    public static class SceneExtensions
    {
        public static SceneAttr GetSceneAttr(this Scene scene)
        {
            return scene.GetAttr() as SceneAttr;
        }
    }
}
