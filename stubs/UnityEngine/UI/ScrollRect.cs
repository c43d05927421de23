// Stand-in for Unity's UI ScrollRect (no layout or scrolling physics).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform _content;
        [SerializeField]
        private RectTransform _viewport;
        [SerializeField]
        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { return _content; }
            set { _content = value; }
        }

        public RectTransform viewport
        {
            get { return _viewport; }
            set { _viewport = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged; }
        }

        public Vector2 velocity { get; set; }
    }
}
