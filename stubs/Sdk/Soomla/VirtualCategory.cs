// Stand-in for the Soomla store's VirtualCategory (named by the catalogue and events; the game defines none).
namespace Soomla.Store
{
    public class VirtualCategory
    {
    }
}
