/*
 * Shows floating score numbers by taking a free label from a GameObjectPool and starting its
 * animation. Instance is set in Start, so callers that run before it see null.
 */
using Syvitix.Assets.Code.Util.Pool;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.FlyingText
{
    public class FlyingTextManager : MonoBehaviour, IFlyingManager
    {
        public static IFlyingManager Instance { get; private set; }
        public GameObject FlyingTextPrefab;
        public GameObject FlyingTextContainer;

        private GameObjectPool<IFlyingText> _flyingTextPool;
        private const int PoolStartSize = 5;

        private void Start()
        {
            Instance = this;
            // The pool gets the position (100, 100, 100) and a start size of 5. The lambda is the
            // test it uses to find a reusable label: one whose animation has completed.
            _flyingTextPool = new GameObjectPool<IFlyingText>(FlyingTextPrefab, FlyingTextContainer,
                new Vector3(100, 100, 100), PoolStartSize,
                flyingText => flyingText.IsAnimationComplete());
        }

        public void ShowCountFlying(int count, Vector3 position)
        {
            var component = _flyingTextPool.GetFreeComponent();
            component.SetValueAndAnimate(count, position);
        }
    }
}
