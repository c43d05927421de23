using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.FlyingText
{
    public interface IFlyingText
    {
        /// <summary>
        /// The value last set by SetValueAndAnimate.
        /// </summary>
        int Value { get; }
        /// <summary>
        /// задать новое значение и начать анимацию
        /// </summary>
        /// <param name="value"></param>
        void SetValueAndAnimate(int value, Vector3 newPosition);

        /// <summary>
        /// законщнилась ли анимации
        /// </summary>
        /// <returns></returns>
        bool IsAnimationComplete();

    }
}
