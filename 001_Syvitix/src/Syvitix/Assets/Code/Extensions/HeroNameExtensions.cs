/*
 * Builds and caches the list of heroes marked available, ordered by their attribute's OrderNumber.
 * It also reads the other per-hero values from the HeroNameAttr attached to each HeroName value:
 * shop SKU, colour, name key and order. GetHeroNameList loads the cache on first use, so Load
 * needs no separate call, though calling it again rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syvitix.Assets.Code.Attribute;
using Syvitix.Assets.Code.Util;
using UnityEngine;

namespace Syvitix.Assets.Code.Extensions
{
    /// <summary>
    /// Hero data read from HeroNameAttr. The list holds the available heroes in OrderNumber order.
    /// </summary>
    public static class HeroNameExtensions
    {
        /// <summary>
        /// Null until the first Load; callers get this same list instance, so any change they make
        /// to it changes the cache.
        /// </summary>
        private static List<HeroName> _heroNames;

        public static void Load()
        {
            _heroNames = Enum.GetValues(typeof(HeroName)).Cast<HeroName>()
                .Where(s => s.GetHeroNameAttr().IsAvailable)
                .OrderBy(s => s.GetHeroNameAttr().OrderNumber)
                .ToList();
        }

        public static List<HeroName> GetHeroNameList()
        {
            if (_heroNames == null)
            {
                Load();
            }
            return _heroNames;
        }

        private static HeroNameAttr GetHeroNameAttr(this HeroName heroName)
        {
            return (HeroNameAttr)heroName.GetAttr();
        }

        public static bool CanBuyByInApp(this HeroName heroName)
        {
            // A hero counts as sold through in-app purchase only when its attribute names a SKU;
            // null means no purchase.
            return heroName.GetInAppSku() != null;
        }

        public static string GetInAppSku(this HeroName heroName)
        {
            return heroName.GetHeroNameAttr().InAppSku;
        }

        public static Color GetMainColor(this HeroName heroName)
        {
            // MainColor is six hex digits RRGGBB: "FF8000" gives 0xFF8000, so red 255/255 = 1,
            // green 128/255 ≈ 0.5, blue 0, with alpha left at 1. A leading '#' makes int.Parse
            // throw.
            var rgb = int.Parse(heroName.GetHeroNameAttr().MainColor, NumberStyles.HexNumber);
            return new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f);
        }

        public static string GetNameKey(this HeroName heroName)
        {
            return heroName.GetHeroNameAttr().KeyName;
        }

        public static string GetTranslatedName(this HeroName heroName)
        {
            return Translations.GetTranslations(heroName.GetNameKey());
        }

        public static int GetHeroOrderNumber(this HeroName heroName)
        {
            return heroName.GetHeroNameAttr().OrderNumber;
        }
    }
}
