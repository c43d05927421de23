/*
 * A UI Image that also carries the hero it depicts.
 */
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyHomeScene
{
    public class StickyPreview : Image
    {
        public HeroName HeroName;
    }
}
