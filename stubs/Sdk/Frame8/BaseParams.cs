using System;
using UnityEngine.UI;

// Stand-in for frame8's BaseParams: the scroll view an adapter fills.
namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    [Serializable]
    public class BaseParams
    {
        public ScrollRect scrollRect;
    }
}
