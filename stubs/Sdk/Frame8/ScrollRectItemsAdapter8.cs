// Stand-in for frame8's ScrollRectItemsAdapter8: a vertical list that keeps view holders only for
// the items inside the viewport, recycles the others and asks the subclass to fill them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    public abstract class ScrollRectItemsAdapter8<TParams, TItemViewsHolder> : IDisposable
        where TParams : BaseParams
        where TItemViewsHolder : BaseItemViewsHolder, new()
    {
        protected TParams _Params;

        private readonly List<TItemViewsHolder> _visible = new List<TItemViewsHolder>();
        private readonly Stack<TItemViewsHolder> _recycled = new Stack<TItemViewsHolder>();
        private float[] _itemTops = new float[1];

        public void Init(TParams parameters)
        {
            _Params = parameters;
            _Params.scrollRect.onValueChanged.AddListener(OnScrollPositionChanged);
        }

        public void ChangeItemCountTo(int itemsCount)
        {
            _itemTops = new float[itemsCount + 1];
            for (var i = 0; i < itemsCount; i++)
            {
                _itemTops[i + 1] = _itemTops[i] + GetItemHeight(i);
            }
            var content = _Params.scrollRect.content;
            content.sizeDelta = new Vector2(content.sizeDelta.x, _itemTops[itemsCount]);
            foreach (var viewsHolder in _visible)
            {
                Recycle(viewsHolder);
            }
            _visible.Clear();
            UpdateVisibleItems();
        }

        public virtual void Dispose()
        {
            if (_Params != null)
            {
                _Params.scrollRect.onValueChanged.RemoveListener(OnScrollPositionChanged);
            }
        }

        protected abstract float GetItemHeight(int index);

        /// <summary>
        /// GetItemWidth is never called in this stub, which lays items out top to bottom only; the
        /// frame8 adapter also handles horizontal lists, where item widths are used.
        /// </summary>
        protected abstract float GetItemWidth(int index);

        protected abstract void InitOrUpdateItemViewHolder(TItemViewsHolder newOrRecycled);

        private void OnScrollPositionChanged(Vector2 position)
        {
            UpdateVisibleItems();
        }

        private void UpdateVisibleItems()
        {
            var scrollRect = _Params.scrollRect;
            var viewport = scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)scrollRect.transform;
            var top = scrollRect.content.anchoredPosition.y;
            var bottom = top + viewport.rect.height;
            for (var i = _visible.Count - 1; i >= 0; i--)
            {
                var index = _visible[i].itemIndex;
                if (_itemTops[index + 1] <= top || _itemTops[index] >= bottom)
                {
                    Recycle(_visible[i]);
                    _visible.RemoveAt(i);
                }
            }
            for (var index = 0; index < _itemTops.Length - 1 && _itemTops[index] < bottom; index++)
            {
                if (_itemTops[index + 1] <= top || _visible.Any(v => v.itemIndex == index))
                {
                    continue;
                }
                var viewsHolder = _recycled.Count > 0 ? _recycled.Pop() : new TItemViewsHolder();
                viewsHolder.itemIndex = index;
                InitOrUpdateItemViewHolder(viewsHolder);
                var root = viewsHolder.root;
                root.SetParent(scrollRect.content, false);
                root.anchorMin = new Vector2(0, 1);
                root.anchorMax = new Vector2(1, 1);
                root.pivot = new Vector2(0.5f, 1);
                root.sizeDelta = new Vector2(0, _itemTops[index + 1] - _itemTops[index]);
                root.anchoredPosition = new Vector2(0, -_itemTops[index]);
                root.gameObject.SetActive(true);
                _visible.Add(viewsHolder);
            }
        }

        private void Recycle(TItemViewsHolder viewsHolder)
        {
            if (viewsHolder.root != null)
            {
                viewsHolder.root.gameObject.SetActive(false);
            }
            _recycled.Push(viewsHolder);
        }
    }
}
