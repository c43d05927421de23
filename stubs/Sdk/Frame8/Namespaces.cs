// Stand-in for the frame8 library's namespaces the tree imports but takes nothing from.
namespace frame8.Logic.Misc.Other.Extensions
{
}

namespace frame8.Logic.Misc.Visual.UI.MonoBehaviours
{
}

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.Common
{
}
