/*
 * Destroys any object that collides with it, then raises OnCollisionEnter. The destroy takes
 * effect at the end of the frame.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Syvitix.Assets.Code.Component.StickyMatScene.StickyGrabPointer {
    public class StickyGrabPointerComponent : MonoBehaviour {
        public UnityEvent OnCollisionEnter;

        private void OnCollisionEnter2D(Collision2D coll) {
            GameObject.Destroy(coll.gameObject);
            if (OnCollisionEnter != null) {
                OnCollisionEnter.Invoke();
            };
        }
    }
}
