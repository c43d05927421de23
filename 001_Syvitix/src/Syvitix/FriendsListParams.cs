/*
 * Serializable settings for the friends list: the base params, the row prefab to clone, and the
 * model list the adapter reads rows from by item index.
 */
using System;
using System.Collections.Generic;
using frame8.Logic.Misc.Other.Extensions;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Visual.UI.MonoBehaviours;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Syvitix
{
    [Serializable]
    public class FriendsListParams : BaseParams
    {
        public RectTransform prefab;
        public List<FriendItemObjectModel> data = new List<FriendItemObjectModel>();
    }
}
