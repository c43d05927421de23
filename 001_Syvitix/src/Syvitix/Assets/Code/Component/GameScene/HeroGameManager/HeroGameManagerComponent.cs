/*
 * Holds the per-hero prefab sets configured on the component and resolves the set for the hero
 * name stored in preferences. GetCurrentHeroGame looks the set up once and caches it, and it
 * throws when no entry matches, so a missing configuration fails at first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Util;
using UnityEngine;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.GameScene.HeroGameManager
{
    [Serializable]
    public class HeroGame
    {
        public HeroName HeroName;
        public GameObject HeroPrefab;
        public GameObject HeroToxicDiePrefab;
        public GameObject HeroToxicSplashEffectPrefab;
        public GameObject HeroWallSplashPrefab;
    }

    public class HeroGameManagerComponent : MonoBehaviour
    {
        public static HeroGameManagerComponent Instance { get; private set; }

        public List<HeroGame> HeroGameList;
        private HeroGame _currentHeroGame;

        private void Start()
        {
            Instance = this;
        }

        public HeroGame GetCurrentHeroGame()
        {
            if (_currentHeroGame == null)
            {
                // The first matching entry wins if names repeat. Because the result is cached,
                // later changes to CurrentHeroName are not seen by this instance.
                _currentHeroGame = HeroGameList.FirstOrDefault(s => s.HeroName == PreferencesUtil.Preferences.CurrentHeroName);
            }
            if (_currentHeroGame == null)
            {
                throw new Exception("Not set Hero Game settings for " +
                                    PreferencesUtil.Preferences.CurrentHeroName);
            }
            return _currentHeroGame;
        }
    }
}
