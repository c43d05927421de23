// Stand-in for frame8's BaseItemViewsHolder: the views of one list item.
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    public class BaseItemViewsHolder
    {
        public RectTransform root;
        public int itemIndex;

        public virtual void CollectViews()
        {
        }
    }
}
