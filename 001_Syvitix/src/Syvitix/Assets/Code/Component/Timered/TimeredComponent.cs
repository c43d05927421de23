using System;
using System.Linq;
using Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.Timered
{
    public static class TimeredComponent
    {
        /// <summary>
        /// True when an egg is laid and its hatch time has come.
        /// </summary>
        public static bool IsEggCompete(DateTime now)
        {
            return Preferences.EggParentsHeroesList.Any() && Preferences.EggCompleteDateTime <= now;
        }
    }
}
