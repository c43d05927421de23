/*
 * Raises OnLeftBorderCollision when the panel touches an object named like LeftBorder, by
 * collision or by trigger. Matching is by name only.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Syvitix.Assets.Code.Component.StickyMatScene.Cran {
    public class TopPanelComponent : MonoBehaviour {
        public GameObject LeftBorder;
        public UnityEvent OnLeftBorderCollision;

        private void OnCollisionEnter2D(Collision2D coll) {
            if (coll.gameObject.name == LeftBorder.name) {
                if (OnLeftBorderCollision != null) {
                    OnLeftBorderCollision.Invoke();
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D coll) {
            if (coll.gameObject.name == LeftBorder.name) {
                if (OnLeftBorderCollision != null) {
                    OnLeftBorderCollision.Invoke();
                }
            }
        }

    }
}
