/*
 * Shows a flying number at this object's position, taking the text objects from a pool of five
 * copies of FlyingTextPrefab that Start creates. The pool does not exist before Start, so
 * SetFlyText works only after Start has run.
 */
using Syvitix.Assets.Code.Component.GameScene.FlyingText;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Pool;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyHomeScene.ClockFlyingDigit
{
    /// <summary>
    /// Обучает логику класса с летающими символами
    /// </summary>
    public class ClokcFlyingDigitComponent : MonoBehaviour
    {
        /// <summary>
        /// Выделенная память под обьекты
        /// </summary>
        public GameObjectPool<FlyingTextComponent> FlyingTextGameObjectPool;

        public GameObject FlyingTextPrefab;


        private void Start()
        {
            FlyingTextGameObjectPool = new GameObjectPool<FlyingTextComponent>(FlyingTextPrefab, gameObject, gameObject.transform.position, 5, InuseCondiotion);
        }

        /// <summary>
        /// Predicate handed to the pool: it is true once a flying text has finished its animation.
        /// </summary>
        private bool InuseCondiotion(FlyingTextComponent flyingTextComponent)
        {
            return flyingTextComponent.IsAnimationComplete();
        }



        public void SetFlyText(int count)
        {
            // The object's position is read on every call, so after this emitter moves, later
            // texts appear at its new spot.
            FlyingTextGameObjectPool.GetFreeComponent().SetValueAndAnimate(count,gameObject.transform.position);
        }
    }

}
