// Stand-in for Unity's rendering, audio and particle components: plain state holders (nothing is drawn or heard).
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return Engine.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
        public float orthographicSize { get; set; } = 5f;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Treats the camera as orthographic and unrotated, unlike Unity, which also applies
            // perspective and the camera's rotation.
            var unitsPerPixel = orthographicSize * 2 / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { var w = ScreenToWorldPoint(p); return new Ray(new Vector3(w.x, w.y, transform.position.z), Vector3.forward); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule { public bool enabled { get; set; } }
        /// <summary>
        /// Returns a fresh copy each time, so setting enabled on it changes nothing. In Unity this
        /// module controls the system's emission.
        /// </summary>
        public EmissionModule emission { get { return new EmissionModule { enabled = true }; } }
        public float duration { get; set; } = 1f;
        public float startDelay { get; set; }
        public Color startColor { get; set; } = Color.white;
        public int particleCount { get; private set; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { }
        public void Emit(int count) { particleCount += count; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
