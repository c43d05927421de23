/*
 * Pairs each hero name with a preview prefab and, in Start, instantiates the prefab for the
 * current hero from Preferences under a container object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MainScene.HeroPreview
{
    [Serializable]
    public class HeroPreview
    {
        public HeroName HeroName;
        public GameObject HeroPrefab;
    }

    public class HeroPreviewComponent : MonoBehaviour
    {
        public List<HeroPreview> HeroPreviewList;
        public GameObject HeroPreviewContainer;

        void Start()
        {
            LoadCurrentHero();
        }

        private void LoadCurrentHero()
        {
            // First throws InvalidOperationException when no entry matches, so the list needs an
            // entry for every hero that can be current.
            var currentHero = HeroPreviewList.First(s => s.HeroName == Preferences.CurrentHeroName);
            LoadHeroFromPrefab(currentHero.HeroPrefab);
        }

        private void LoadHeroFromPrefab(GameObject heroPrefab)
        {
            var heroPreviewPrefab = Instantiate(heroPrefab);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // container instead of keeping its world values.
            heroPreviewPrefab.transform.SetParent(HeroPreviewContainer.transform, false);
        }
    }
}
