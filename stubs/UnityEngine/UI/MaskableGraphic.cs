// Stand-in for Unity's UI MaskableGraphic.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
