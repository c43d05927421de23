/*
 * Exposes the egg spawn chance table stored as a ScriptableObject asset, loaded from Resources on
 * first access and cached in a static field.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Syvitix.Assets.Code.Settings.HeroEggSpawn
{
    public class SettingHeroEggSpawn : ScriptableObject
    {
        public List<HeroesEggSpawnChance> HeroesEggSpawnChances;

        private static SettingHeroEggSpawn _instace;
        private static SettingHeroEggSpawn Instace {
            get
            {
                // While the asset is not found, Load returns null and is tried again on each
                // access.
                if (_instace == null)
                {
                    _instace = Resources.Load<SettingHeroEggSpawn>("Settings/SettingHeroEggSpawn");
                }
                return _instace;
            }
        }
        public static List<HeroesEggSpawnChance> HeroesEggSpawnChanceList {
            get
            {
                return Instace.HeroesEggSpawnChances;
            }
        }
    }
}
