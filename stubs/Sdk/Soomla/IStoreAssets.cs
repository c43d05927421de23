// Stand-in for the Soomla store's IStoreAssets (the game's catalogue contract).
namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualGood[] GetGoods();
    }
}
