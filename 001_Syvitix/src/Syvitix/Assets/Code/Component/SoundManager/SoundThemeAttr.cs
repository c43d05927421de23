/*
 * Attribute that carries the resource name of a SoundTheme's clip, which SoundThemeExtensions
 * loads from under Sound/.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.SoundManager
{
    public class SoundThemeAttr : EnumAttr
    {
        public SoundThemeAttr(string soundName)
        {
            SoundName = soundName;
        }

        public string SoundName { get; private set; }
    }
}
