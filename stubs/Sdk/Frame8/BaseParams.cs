// Stand-in for frame8's BaseParams: the scroll view an adapter fills.
using System;
using UnityEngine.UI;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    [Serializable]
    public class BaseParams
    {
        public ScrollRect scrollRect;
    }
}
