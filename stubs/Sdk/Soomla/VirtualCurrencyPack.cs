// Stand-in for the Soomla store's VirtualCurrencyPack (named by the catalogue and events; the game defines none).
namespace Soomla.Store
{
    public class VirtualCurrencyPack
    {
    }
}
