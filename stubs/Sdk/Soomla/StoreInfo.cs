// Stand-in for the Soomla store's StoreInfo: the catalogue loaded from the game's IStoreAssets.
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInfo
    {
        public static List<VirtualGood> Goods;
    }
}
