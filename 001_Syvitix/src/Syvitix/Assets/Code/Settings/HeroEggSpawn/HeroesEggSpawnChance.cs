/*
 * Inspector-editable table giving, for each parent hero, the chance of each hero hatching from its
 * egg; SpawnChance is kept within 0 to 1 in the inspector and defaults to 0.95.
 */
using System;
using System.Collections.Generic;

namespace Syvitix.Assets.Code.Settings.HeroEggSpawn
{
    [Serializable]
    public class HeroesEggSpawnChance
    {
        public HeroName ParentHeroName;
        public List<HeroEggSpawnChance> HeroEggSpawnChanceList; 
    }

    [Serializable]
    public class HeroEggSpawnChance
    {
        public HeroName ParentHeroName;
        public HeroName SpawnHeroName;
        [UnityEngine.Range(0.0f, 1.0f)]
        public float SpawnChance = 0.95f;
        public HeroName RarityHero = HeroName.Dino;
    }
}
