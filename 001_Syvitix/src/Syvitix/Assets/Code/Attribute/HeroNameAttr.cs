/*
 * Describes per-hero data attached to enum fields. HeroNameAttr, an EnumAttr limited to fields,
 * carries cost, key name, ordering, drop chance, a colour string, an in-app SKU and availability,
 * all fixed at construction. HeroColor is a plain mutable triple of int RGB channels.
 */
using System;

namespace Syvitix.Assets.Code.Attribute
{
    /// <summary>
    /// Fields are public and mutable, and the constructor just assigns the three channels with no
    /// range check.
    /// </summary>
    public struct HeroColor
    {
        public HeroColor(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }

        public int R;
        public int G;
        public int B;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeroNameAttr : EnumAttr
    {
        public int BueCost { get; private set; }

        public string KeyName { get; private set; }

        public int OrderNumber { get; private set; }

        public int StickyMatDropChance { get; private set; }

        public string MainColor { get; private set; }

        public string InAppSku { get; private set; }

        public bool IsAvailable { get; private set; }

        public HeroNameAttr(int bueCost, 
            string keyName, 
            int orderNumber,
            int stickyMatDropChance,
            string mainColor,
            string inAppSku,
            bool isAvailable = true)
        {
            StickyMatDropChance = stickyMatDropChance;
            BueCost = bueCost;
            KeyName = keyName;
            OrderNumber = orderNumber;
            MainColor = mainColor;
            InAppSku = inAppSku;
            IsAvailable = isAvailable;
        }
    }
}
