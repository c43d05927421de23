using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.FlyingText
{
    /// <summary>
    /// интерфейс "летаюего текста", "текста который взлетает"
    /// </summary>
    public interface IFlyingManager
    {
        /// <summary>
        /// появление текста
        /// </summary>
        /// <param name="count"></param>
        /// <param name="position"></param>
        void ShowCountFlying(int count, Vector3 position);
    }
}
