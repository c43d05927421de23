// Stand-in for the Soomla store's VirtualCurrency (named by the catalogue and events; the game defines none).
namespace Soomla.Store
{
    public class VirtualCurrency
    {
    }
}
