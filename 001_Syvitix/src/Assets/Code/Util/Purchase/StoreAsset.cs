/*
 * Defines the store catalogue given to the Soomla store through IStoreAssets. It holds thirty
 * lifetime hero goods, each sold for a real-money market price, and no currencies, currency packs
 * or categories. Static initialisers create each good once, on the class's first use. GetGoods
 * builds a new array on every call, but the array holds those same shared good instances. Each
 * good uses a single string as both its item id and its market product id.
 */
using UnityEngine;
using Soomla.Store;
using System.Linq;

namespace Assets.Code.Util.Purchase
{    
    /// <summary>
    /// Implements all five IStoreAssets members, but only GetVersion and GetGoods return any
    /// content.
    /// </summary>
    public class StoreAsset:IStoreAssets
    {
        /// <summary>
        /// Reports a fixed catalogue version of 10, and nothing in this class changes it at run
        /// time.
        /// </summary>
        public int GetVersion()
        {
            return 10;
        }
       
        /// <summary>
        /// Returns an empty array rather than null. With no virtual currencies, every good below is
        /// priced in market money instead.
        /// </summary>
        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[]{};
        }
       
        /// <summary>
        /// Lists all thirty goods declared below, each exactly once, in an order that differs from
        /// the order of the field declarations. A good declared as a field but missing from this
        /// array would not be part of the catalogue.
        /// </summary>
        public VirtualGood[] GetGoods()
        {
            return new[]{HERO_ASTRONAUT, 
                         HERO_HEDGEHOG,
                         HERO_FISH,
                         HERO_DONUT, 
                         HERO_SLIME,
                         HERO_SNAIL,
                         HERO_MUSHROOM, 
                         HERO_DUCK,
                         HERO_RACCOON, 
                         HERO_KOLOBOK,
                         HERO_TURTLE, 
                         HERO_ALIEN,
                         HERO_BEAR, 
                         HERO_BUNNY,
                         HERO_BUTTERFLY, 
                         HERO_FIREMAN,
                         HERO_FRIES, 
                         HERO_FROG,
                         HERO_FSQUIRREL, 
                         HERO_HAMSTER,
                         HERO_HOTDOG, 
                         HERO_ICECREAM,
                         HERO_LEMUR, 
                         HERO_MINER,
                         HERO_MINION, 
                         HERO_PENGUIN,
                         HERO_PLANT, 
                         HERO_SQUID,
                         HERO_SQUIRREL, 
                         HERO_WORM};
        }
       
        /// <summary>
        /// Returns no currency packs, since there are no currencies for a pack to grant.
        /// </summary>
        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[]{};
        }
       
        /// <summary>
        /// Returns no categories, so the goods are not grouped within these store assets.
        /// </summary>
        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[]{};
        }

        // Economy
        public static VirtualGood HERO_ALIEN = new LifetimeVG("Spacesticky", "This guy came out of the depths of the cosmos", "hero_alien", new PurchaseWithMarket("hero_alien", 0.69));
        /// <summary>
        /// Each hero takes, in order, a display name, a description, an item id and a market
        /// purchase; the purchase's product id repeats the item id, and its price is in market
        /// money. Lifetime goods are bought once and then stay owned. The catalogue uses three
        /// price tiers: 1.99 for this hero and for the donut, duck, fish and raccoon, 2.99 for the
        /// mushroom only, and 0.69 for the other twenty-four.
        /// </summary>
        public static VirtualGood HERO_ASTRONAUT = new LifetimeVG("ASTROSTICK ", "Astrostik explores new horizons in search of the unknown and not caught", "hero_astronaut", new PurchaseWithMarket("hero_astronaut", 1.99));
        public static VirtualGood HERO_BEAR = new LifetimeVG("Plush", "Soft and gentle", "hero_bear", new PurchaseWithMarket("hero_bear", 0.69));
        public static VirtualGood HERO_BUNNY = new LifetimeVG("Carrot", "This dude can not stand carrots", "hero_bunny", new PurchaseWithMarket("hero_bunny", 0.69));
        public static VirtualGood HERO_BUTTERFLY = new LifetimeVG("Stickyfly", "Just sticky, which flew", "hero_butterfly", new PurchaseWithMarket("hero_butterfly", 0.69));
        public static VirtualGood HERO_DONUT = new LifetimeVG("C.R. Cop", "Round , hungry and dangerous", "hero_donut", new PurchaseWithMarket("hero_donut", 1.99));
        public static VirtualGood HERO_DUCK = new LifetimeVG("Rowery", "Jumping like a frog bites like a dog", "hero_duck", new PurchaseWithMarket("hero_duck", 1.99));
        public static VirtualGood HERO_FIREMAN = new LifetimeVG("Fireststicky", "Sticky, who fights with fire", "hero_fireman", new PurchaseWithMarket("hero_fireman", 0.69));
        public static VirtualGood HERO_FISH = new LifetimeVG("Goldy", "This fish is ready to do anything for juicy flies", "hero_fish", new PurchaseWithMarket("hero_fish", 1.99));
        public static VirtualGood HERO_FRIES = new LifetimeVG("Fries", "Potatoes living with stickys", "hero_fries", new PurchaseWithMarket("hero_fries", 0.69));
        public static VirtualGood HERO_FROG = new LifetimeVG("Stickykva", "Stiсky of subsurface wetlands", "hero_frog", new PurchaseWithMarket("hero_frog", 0.69));
        public static VirtualGood HERO_FSQUIRREL = new LifetimeVG("Squirrstick", "Lives there that jumps between the pipes", "hero_fsquirrel", new PurchaseWithMarket("hero_fsquirrel", 0.69));
        public static VirtualGood HERO_HAMSTER = new LifetimeVG("Hamstick", "Once he ran away to live with stickys", "hero_hamster", new PurchaseWithMarket("hero_hamster", 0.69));
        public static VirtualGood HERO_HEDGEHOG = new LifetimeVG("SPIKY", "The litle hedgehog with big potential", "hero_hedgehog", new PurchaseWithMarket("hero_hedgehog", 0.69));
        public static VirtualGood HERO_HOTDOG = new LifetimeVG("Sausage", "Sausage living with stickys", "hero_hotdog", new PurchaseWithMarket("hero_hotdog", 0.69));
        public static VirtualGood HERO_ICECREAM = new LifetimeVG("Icecream", "Ice cream living with stickys", "hero_icecream", new PurchaseWithMarket("hero_icecream", 0.69));
        public static VirtualGood HERO_KOLOBOK = new LifetimeVG("Kolobok", "This is not just a roll bro . He resigned from all of the neg nobody will leave", "hero_kolobok", new PurchaseWithMarket("hero_kolobok", 0.69));
        public static VirtualGood HERO_LEMUR = new LifetimeVG("Lemstick", "A guy who dreams to be a king", "hero_lemur", new PurchaseWithMarket("hero_lemur", 0.69));
        public static VirtualGood HERO_MINER = new LifetimeVG("Deepstick", "Always looking for a way to the bottom", "hero_miner", new PurchaseWithMarket("hero_miner", 0.69));
        public static VirtualGood HERO_MINION = new LifetimeVG("Stickyon", "He lived with someone ugly", "hero_minion", new PurchaseWithMarket("hero_minion", 0.69));
        /// <summary>
        /// This is the only hero priced at 2.99, the highest tier in the catalogue.
        /// </summary>
        public static VirtualGood HERO_MUSHROOM = new LifetimeVG("Shroomy", "He came from the kingdom where some nushroom live", "hero_mushroom", new PurchaseWithMarket("hero_mushroom", 2.99));
        public static VirtualGood HERO_PENGUIN = new LifetimeVG("Penstick", "Black-white sticky", "hero_penguin", new PurchaseWithMarket("hero_penguin", 0.69));
        public static VirtualGood HERO_PLANT = new LifetimeVG("Plantstick", "Sticky of the plant world", "hero_plant", new PurchaseWithMarket("hero_plant", 0.69));
        public static VirtualGood HERO_RACCOON = new LifetimeVG("Styxy", "Ready to do anything for the flies , it even has a mask", "hero_raccoon", new PurchaseWithMarket("hero_raccoon", 1.99));
        public static VirtualGood HERO_SLIME = new LifetimeVG("Slermer", "This hero came out of space sode", "hero_slime", new PurchaseWithMarket("hero_slime", 0.69));
        public static VirtualGood HERO_SNAIL = new LifetimeVG("Mr. Speedy", "The fastest snail in the world", "hero_snail", new PurchaseWithMarket("hero_snail", 0.69));
        public static VirtualGood HERO_SQUID = new LifetimeVG("Squid", "This guy almost became a snack", "hero_squid", new PurchaseWithMarket("hero_squid", 0.69));
        public static VirtualGood HERO_SQUIRREL = new LifetimeVG("Nutstick", "Madly in love nibble nuts", "hero_squirrel", new PurchaseWithMarket("hero_squirrel", 0.69));
        public static VirtualGood HERO_TURTLE = new LifetimeVG("Pizzasticky", "This guy knows where to get the best pizza", "hero_turtle", new PurchaseWithMarket("hero_turtle", 0.69));
        public static VirtualGood HERO_WORM = new LifetimeVG("Thinstick", "Dude able to climb in any hole", "hero_worm", new PurchaseWithMarket("hero_worm", 0.69));
    }
}
