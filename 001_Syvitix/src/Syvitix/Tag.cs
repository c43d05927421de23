/*
 * Lists game object tags, and TagAttr ties each one to its tag string.
 */
using Syvitix.Assets.Code.Util.Tag;

namespace Syvitix
{
    /// <summary>
    /// теги игровых объектов
    /// </summary>
    public enum Tag
    {
        [TagAttr("PreviewCamera")]
        PreviewCamera,

        /// <summary>
        /// TempCanvas is fixed at 2, so no member has value 1, and the following members run from
        /// Player at 3 to TempCanvasUI at 8.
        /// </summary>
        [TagAttr("TempCanvas")]
        TempCanvas = 2,

        [TagAttr("Player")]
        Player,

        [TagAttr("Wall")]
        Wall,

        [TagAttr("TopWall")]
        TopWall,

        [TagAttr("Fly")]
        Fly,

        [TagAttr("Toxic")]
        Toxic,

        [TagAttr("TempCanvasUI")]
        TempCanvasUI
    }
}
