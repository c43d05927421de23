// Stand-in for Unity's asset types: text assets and ScriptableObjects are real; art (sprites, textures, audio, materials) is a blank placeholder.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        private byte[] _data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Unity decodes the image into the texture, but this stub keeps the bytes and reads only a
        /// PNG header's size, so other formats keep the given size.
        /// </summary>
        public bool LoadImage(byte[] data) { _data = data; ReadSize(); return data != null && data.Length > 0; }

        private void ReadSize()
        {
            // PNG header: width and height big-endian at bytes 16..23
            if (_data != null && _data.Length > 24 && _data[1] == 'P' && _data[2] == 'N' && _data[3] == 'G')
            {
                width = _data[16] << 24 | _data[17] << 16 | _data[18] << 8 | _data[19];
                height = _data[20] << 24 | _data[21] << 16 | _data[22] << 8 | _data[23];
            }
        }
    }

    public class Sprite : Object
    {
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture == null ? "sprite" : texture.name };
        }
        internal static Sprite Blank(string name) { return new Sprite { name = name }; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// This is fixed at 1 second unless the stub sets it.
        /// </summary>
        public float length { get; internal set; } = 1f;
    }

    public class Material : Object
    {
        /// <summary>
        /// The body is empty, so the colour is ignored.
        /// </summary>
        public void SetColor(string name, Color value) { }
    }
}
