/*
 * Each time it is enabled, pins its RectTransform to the top of its parent, stretched to full
 * width with a height of 175.
 */
using UnityEngine;

namespace Syvitix
{
    public class TopPanelComponent : MonoBehaviour
    {
        private RectTransform _rectTransform;

        private void Awake()
        {
            _rectTransform = gameObject.transform.GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            _rectTransform.anchorMax = new Vector2(1, 1);
            _rectTransform.anchorMin = new Vector2(0, 1);
            // -87.5 is half of 175, which puts the panel's center half its height below the top
            // edge, so the panel sits flush with that edge.
            _rectTransform.anchoredPosition = new Vector2(0, -87.5f);
            _rectTransform.offsetMax = new Vector2(0, 0);
            _rectTransform.offsetMin = new Vector2(0, -175);
            _rectTransform.sizeDelta = new Vector2(0, 175);
        }
    }
}
