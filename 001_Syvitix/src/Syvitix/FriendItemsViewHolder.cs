/*
 * Row holder for the friends list: it finds the row's Text and Button under its root and forwards
 * button clicks to the onButtonClick action the adapter last assigned.
 */
using System;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix
{
    public sealed class FriendItemsViewHolder : BaseItemViewsHolder
    {
        public Text objectTitle;
        public Button button;
        
        public Action onButtonClick;

        public override void CollectViews()
        {
            base.CollectViews();
            objectTitle = root.GetComponentInChildren<Text>();
            button = root.GetComponent<Button>();
            
            // Removing first keeps a single listener if CollectViews runs again on the same root.
            button.onClick.RemoveListener(OnButtonClick);
            button.onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            onButtonClick?.Invoke();
        }
        

    }
}
