/*
 * Serializable entry pairing a bonus type with its prefab and spawn rect. The extension builds a
 * list of every BonusType value, ordered by underlying value, on first use and caches it, so each
 * call returns the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Component.GameScene.Bonus;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.BonusesManager
{
    [Serializable]
    public class BonusGame
    {
        public BonusType BonusType;
        public GameObject BonusPrefab;
        public RectTransform RectTransformForGenerate;
    }

    public static class BonusGameExtension
    {
        private static List<BonusType> _bonusGameList;

        public static List<BonusType> GetBonusGameList()
        {
            if (_bonusGameList == null)
                _bonusGameList = Enum.GetValues(typeof(BonusType)).Cast<BonusType>().ToList();

            return _bonusGameList;
        }
    }
}
