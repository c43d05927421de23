/*
 * Lazily builds and caches every BuubleName value in enum order; the same list is shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
    public static class BubbleNameExtensions
    {
        private static List<BuubleName> _buubleNameList;

        public static List<BuubleName> GetBubbleNameList()
        {
            return _buubleNameList ?? (_buubleNameList = Enum.GetValues(typeof(BuubleName)).Cast<BuubleName>().ToList());
        }
    }
}
