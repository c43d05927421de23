/*
 * Base for the fly types: each carries a FlyName, whose difficulty-based cost Cost looks up, and
 * an event raised when the player touches it.
 */
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;
using UnityEngine.Events;

namespace Syvitix.Assets.Code.Component.GameScene.Fly
{
    public abstract class FlyAbstract : MonoBehaviour, IFly
    {
        public FlyName FlyName;
        public UnityEvent OnCollisionWithPlayerEvent;

        public int Cost()
        {
            return DifficultiesUtil.GetFlyCost(FlyName);
        }

        public abstract void OnCollisionEnter2D(Collision2D coll);
    }
}
