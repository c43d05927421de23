// Stand-in for Unity's Transform and RectTransform: a plain hierarchy with local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal override void CopyEngineState(Component from)
        {
            var t = (Transform)from;
            localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
        }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return Children.Count; } }
        public Transform GetChild(int index) { return Children[index]; }
        public IEnumerator GetEnumerator() { return Children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position; var rot = rotation; var scale = lossyScale;
            var wasActive = gameObject.activeInHierarchy;
            var sceneBefore = gameObject.scene;
            if (_parent != null) _parent.Children.Remove(this); else Engine.Roots.Remove(gameObject);
            _parent = p;
            if (p != null) p.Children.Add(this);
            else { Engine.Roots.Add(gameObject); }
            if (p == null) gameObject.OwnScene = sceneBefore;
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            var isActive = gameObject.activeInHierarchy;
            if (isActive && !wasActive) foreach (var g in gameObject.Subtree().Where(g => g.activeInHierarchy).ToList()) g.Activate();
            if (!isActive && wasActive) foreach (var g in gameObject.Subtree().ToList()) g.Deactivate();
        }
        private static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        private List<Transform> Siblings { get { return _parent != null ? _parent.Children : null; } }
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, unlike Unity, which reorders root objects within
            // the scene.
            var s = Siblings; if (s == null) return;
            s.Remove(this); s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        /// <summary>
        /// The setters of offsetMin and offsetMax do nothing, unlike Unity, where setting them
        /// changes the rectangle's size and position.
        /// </summary>
        public Vector2 offsetMin { get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); } set { } }
        public Vector2 offsetMax { get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); } set { } }
        /// <summary>
        /// Uses sizeDelta as the full size and ignores the anchors and the parent's size. Unity
        /// gives the same result only when both anchors coincide.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
        internal override void CopyEngineState(Component from)
        {
            base.CopyEngineState(from);
            var r = from as RectTransform; if (r == null) return;
            pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax; sizeDelta = r.sizeDelta;
        }
    }
}
