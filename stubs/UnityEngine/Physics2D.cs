// Stand-in for Unity's 2D physics: bodies move by velocity and gravity (a plain integration); no contacts are computed: the host delivers them.
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float mass { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public bool simulated { get; set; } = true;
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
        /// <summary>
        /// Moves the body at once, unlike Unity, where MovePosition moves it during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }

        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                velocity *= 1f / (1f + dt * drag);
            }
            position += velocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        /// <summary>
        /// Tests only a half-unit radius around the transform, whatever the collider's shape or
        /// size. Unity tests the collider's actual shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point) { return Vector2.Distance(point, transform.position) <= 0.5f; }
    }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }
    public class EdgeCollider2D : Collider2D { }

    public class HingeJoint2D : Behaviour { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public const int DefaultRaycastLayers = -5;

        private static Collider2D[] Colliders(int layerMask)
        {
            return Engine.AllGameObjects().Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g.Components).OfType<Collider2D>().Where(c => c.enabled).ToArray();
        }

        /// <summary>The first active collider within half a unit of the ray's origin point (a plain picking test).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        /// <summary>
        /// Direction and distance are ignored here, so nothing past the ray's origin is ever hit.
        /// Unity casts along the direction up to the distance.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = Colliders(layerMask).FirstOrDefault(c => c.OverlapPoint(origin));
            return hit == null ? new RaycastHit2D() : new RaycastHit2D { collider = hit, point = origin };
        }

        /// <summary>
        /// Compares the radius only with each collider's transform position. Unity counts any
        /// collider whose shape overlaps the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => Vector2.Distance(c.transform.position, point) <= radius).ToArray();
        }

        /// <summary>Delivers a contact between two objects to both sides, as the physics engine would (the host's `hit=` step):
        /// OnTriggerEnter2D when either collider is a trigger, otherwise OnCollisionEnter2D.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            var ca = a.GetComponent<Collider2D>(); var cb = b.GetComponent<Collider2D>();
            var trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
            Send(a, b, ca, cb, trigger);
            if (a && b) Send(b, a, cb, ca, trigger);
        }

        private static void Send(GameObject self, GameObject other, Collider2D own, Collider2D otherCollider, bool trigger)
        {
            var point = (Vector2)(self.transform.position + other.transform.position) / 2;
            var contact = new Collision2D
            {
                gameObject = other,
                contacts = new[] { new ContactPoint2D { point = point } }
            };
            foreach (var m in self.Components.OfType<MonoBehaviour>().ToList())
                if (m.enabled) { if (trigger) Engine.Call(m, "OnTriggerEnter2D", (object)otherCollider); else Engine.Call(m, "OnCollisionEnter2D", contact); }
        }

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<Rigidbody2D>().ToList()) rb.Step(dt);
        }
    }
}
