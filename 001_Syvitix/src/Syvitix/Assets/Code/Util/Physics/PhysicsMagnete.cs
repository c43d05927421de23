/*
 * Each physics step pulls every Rigidbody2D found within FieldRadius on the MagnetLayer layers
 * toward this object, with a pull that grows linearly with distance. The field radius is drawn as
 * a red wire sphere when the object is selected in the editor.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Util.Physics
{
    public class PhysicsMagnete : MonoBehaviour
    {
        public LayerMask MagnetLayer;

        public float FieldRadius;
        public float FieldForce;

        private void FixedUpdate()
        {
            Vector3 transformPos = transform.position;
            var collidersInRadius = Physics2D.OverlapCircleAll(new Vector2(transformPos.x, transform.position.y), FieldRadius, MagnetLayer);

            foreach (Collider2D col in collidersInRadius)
            {
                var rigidbody = col.gameObject.GetComponent<Rigidbody2D>();

                if (rigidbody == null) continue;

                var dir = (Vector2)(transform.position - rigidbody.gameObject.transform.position).normalized;

                // f is distance times -FieldForce; negating dir as well makes the product point
                // toward the magnet, stronger when farther.
                var f = Vector2.Distance((Vector2)this.transform.position, (Vector2)rigidbody.gameObject.transform.position) * -FieldForce;

                rigidbody.AddForce(-dir * f);

                // Assigning velocity replaces whatever the body had, so it moves toward the magnet
                // at distance times FieldForce: 2 units away with force 3 gives speed 6.
                rigidbody.velocity = (-dir) * f;
            }

        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, FieldRadius);
        }
    }
}
