/*
 * Fills the home background with hero prefabs, looked up by hero name in PrefabByHeroNames. Init
 * clears every spawn area and scatters one prefab per given hero across them. SpawnStickyFromEgg
 * puts a single prefab into a separate area and toggles its new label. Both lookups use First, so
 * a hero with no matching entry throws.
 */
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Extensions;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyHomeScene.StickyHomeBacgroundSpawnArea
{
    public class StickyHomeBacgroundSpawnAreaComponent : MonoBehaviour
    {
        public List<GameObject> SpawnAreas;

        public List<PrefabByHeroName> PrefabByHeroNames;

        public GameObject SpawnedFromEggStickyArea;
        public GameObject SpawnedFromEggStickyAreaNewLabel;

        public void SpawnStickyFromEgg(HeroName heroName, bool itsNew)
        {
            // The prefab is instantiated at the root and then reparented with worldPositionStays
            // false, so it takes the area's local layout.
            var spawnedHeroGo =
                Instantiate(PrefabByHeroNames.First(s => s.HeroName==heroName).Prefab);

            // Only the label's visibility changes here; earlier children of the egg area are not
            // removed.
            SpawnedFromEggStickyAreaNewLabel.SetActive(itsNew);
            spawnedHeroGo.transform.SetParent(SpawnedFromEggStickyArea.transform, false);
        }

        public void Init(IEnumerable<HeroName> heroNames)
        {
            foreach (var spawnArea in SpawnAreas)
            {
                // Clearing first makes Init repeatable: each call rebuilds the background from the
                // given list.
                spawnArea.transform.DestroyAllChildrenImidiatle();
            }

            // Starting at -1 means the first hero can land in any area.
            var lastSpawnedIndex = -1;
            foreach (var heroName in heroNames)
            {
                int spawnedAreaIndex;

                // Rerolls until the index differs from the previous hero's, so two heroes in a row
                // never share an area. With only one spawn area every hero goes there.
                do
                {
                    spawnedAreaIndex = Random.Range(0, SpawnAreas.Count);   
                } while (spawnedAreaIndex == lastSpawnedIndex && SpawnAreas.Count > 1);

                lastSpawnedIndex = spawnedAreaIndex;

                var spawnedHeroGo =
                    Instantiate(PrefabByHeroNames.First(s => s.HeroName == heroName).Prefab);

                spawnedHeroGo.transform.SetParent(SpawnAreas[spawnedAreaIndex].transform, false);
            }


        }
    }
}
