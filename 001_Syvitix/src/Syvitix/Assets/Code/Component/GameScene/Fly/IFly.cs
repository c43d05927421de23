/*
 * Declares the hook a fly object exposes for 2D physics collisions.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Fly
{
    public interface IFly
    {
        void OnCollisionEnter2D(Collision2D coll);
    }
}
