/*
 * Recycling adapter for friend rows. Every row's height comes from the prefab, and the width
 * reported is 0. A holder without a root clones the prefab and collects its views once. On every
 * bind the holder shows the model's name and invite state, has its click wired back to itself, and
 * raises OnItemLoad with its index so the owner can load more.
 */
using System;
using frame8.Logic.Misc.Visual.UI.MonoBehaviours;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Syvitix
{
    public class FriendsScrollRectItemsAdapter : ScrollRectItemsAdapter8<FriendsListParams, FriendItemsViewHolder>
    {
        public event Action<int> OnItemLoad;

        public Action<FriendItemsViewHolder> OnItemButtonClick;

        protected override float GetItemHeight(int index)
        {
            return _Params.prefab.rect.height;
        }

        protected override float GetItemWidth(int index)
        {
            return 0;
        }

        protected override void InitOrUpdateItemViewHolder(FriendItemsViewHolder newOrRecycled)
        {
            if (newOrRecycled.root == null)
            {
                newOrRecycled.root = (Object.Instantiate(_Params.prefab.gameObject)).transform as RectTransform;
                newOrRecycled.root.gameObject.SetActive(true);
                newOrRecycled.CollectViews();
            }

            var model = _Params.data[newOrRecycled.itemIndex];
            newOrRecycled.objectTitle.text = model.objectName;

            newOrRecycled.button.interactable = model.canInvite;
            // The lambda captures the holder, so a recycled holder reports its current itemIndex
            // when clicked.
            newOrRecycled.onButtonClick = () => OnItemButtonClick(newOrRecycled);

            OnItemLoad?.Invoke(newOrRecycled.itemIndex);
        }
    }
}
