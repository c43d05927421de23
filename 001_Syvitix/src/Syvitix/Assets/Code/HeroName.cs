/*
 * Lists every hero and uses HeroNameAttr to attach seven constant values to each one: an integer,
 * a text key, two more integers, a six-hex-digit string, an optional second string and a flag.
 * Attribute data is readable only through reflection on the enum member. Member order sets each
 * hero's underlying integer, so reordering or inserting members changes the numbers of all later
 * heroes.
 */
using Syvitix.Assets.Code.Attribute;

namespace Syvitix.Assets.Code
{
    /// <summary>
    /// все герои
    /// </summary>
    public enum HeroName
    {
        /// <summary>
        /// Sticky is the only member whose first and third integers are both 0. It also has value
        /// 0, which makes it the default of an uninitialised HeroName.
        /// </summary>
        [HeroNameAttr(0, "HeroNameSticky", 0, 0, "faa005", null, true)]
        Sticky,

        /// <summary>
        /// The leading integer is 150 for most heroes. The exceptions are Sticky (0), Robot, Cat
        /// and HeroAstronaut (10), Cow (500), Mouse (3000) and Dino (5000).
        /// </summary>
        [HeroNameAttr(3000, "HeroNameMouse", 28, 5, "70685e", null, true)]
        Mouse,

        [HeroNameAttr(500, "HeroNameCow", 10, 5, "872614", null, true)]
        Cow,

        [HeroNameAttr(5000, "HeroNameDino", 26, 0, "41e81c", null, true)]
        Dino,

        [HeroNameAttr(10, "HeroNameRobot", 15, 6, "9c9284", null, true)]
        Robot,

        [HeroNameAttr(10, "HeroNameCat", 7, 2, "fa9a0f", null, true)]
        Cat,

        /// <summary>
        /// From here on, the sixth argument is hero_ followed by the lowercase name. Dog is the
        /// exception and passes null, as the first six members do.
        /// </summary>
        [HeroNameAttr(10, "HeroAstronaut", 1, 2, "cbd5d8", "hero_astronaut", true)]
        HeroAstronaut,

        [HeroNameAttr(150, "HeroNameHedgehog", 24, 1, "564b47", "hero_hedgehog", true)]
        Hedgehog,

        [HeroNameAttr(150, "HeroNameDog", 9, 2, "e6a668", null, true)]
        Dog,

        [HeroNameAttr(150, "HeroNameFish", 2, 1, "c95c1c", "hero_fish", true)]
        Fish,

        [HeroNameAttr(150, "HeroNameDonut", 11, 1, "ff98c9", "hero_donut", true)]
        Donut,

        [HeroNameAttr(150, "HeroNameSlime", 12, 3, "9dbdff", "hero_slime", true)]
        Slime,

        [HeroNameAttr(150, "HeroNameSnail", 13, 1, "d2805a", "hero_snail", true)]
        Snail,

        /// <summary>
        /// The final flag is false only for Mushroom, Duck, Fireman, Hotdog, Miner, Minion, Plant,
        /// Squid and Squirrel.
        /// </summary>
        [HeroNameAttr(150, "HeroNameMushroom", 14, 1, "cc9061", "hero_mushroom", false)]
        Mushroom,

        [HeroNameAttr(150, "HeroNameDuck", 1, 1, "ffd83e", "hero_duck", false)]
        Duck,

        [HeroNameAttr(150, "HeroNameRaccoon", 16, 1, "e0cab2", "hero_raccoon", true)]
        Raccoon,

        [HeroNameAttr(150, "HeroNameKolobok", 17, 5, "ebb85f", "hero_kolobok", true)]
        Kolobok,

        [HeroNameAttr(150, "HeroNameTurtle", 18, 4, "83c748", "hero_turtle", true)]
        Turtle,

        [HeroNameAttr(150, "HeroNameAlien", 19, 4, "839ca5", "hero_alien", true)]
        Alien,

        /// <summary>
        /// The hex strings are not unique: Snail, Bear and Squirrel share one value, and Lemur and
        /// Miner share another.
        /// </summary>
        [HeroNameAttr(150, "HeroNameBear", 20, 4, "d2805a", "hero_bear", true)]
        Bear,

        [HeroNameAttr(150, "HeroNameBunny", 21, 4, "fff7dc", "hero_bunny", true)]
        Bunny,

        [HeroNameAttr(150, "HeroNameButterfly", 22, 4, "517cb2", "hero_butterfly", true)]
        Butterfly,

        [HeroNameAttr(150, "HeroNameFireman", 23, 4, "516870", "hero_fireman", false)]
        Fireman,

        [HeroNameAttr(150, "HeroNameFries", 8, 4, "d56a42", "hero_fries", true)]
        Fries,

        [HeroNameAttr(150, "HeroNameFrog", 25, 4, "9cd46c", "hero_frog", true)]
        Frog,

        [HeroNameAttr(150, "HeroNameFsquirrel", 4, 4, "54a6b7", "hero_fsquirrel", true)]
        Fsquirrel,

        [HeroNameAttr(150, "HeroNameHamster", 27, 4, "d2945a", "hero_hamster", true)]
        Hamster,

        [HeroNameAttr(150, "HeroNameHotdog", 3, 4, "f68f84", "hero_hotdog", false)]
        Hotdog,

        [HeroNameAttr(150, "HeroNameIcecream", 29, 4, "ff80ab", "hero_icecream", true)]
        Icecream,

        [HeroNameAttr(150, "HeroNameLemur", 30, 4, "f1edd4", "hero_lemur", true)]
        Lemur,

        [HeroNameAttr(150, "HeroNameMiner", 31, 4, "f1edd4", "hero_miner", false)]
        Miner,

        [HeroNameAttr(150, "HeroNameMinion", 32, 4, "fffc00", "hero_minion", false)]
        Minion,

        [HeroNameAttr(150, "HeroNamePenguin", 33, 4, "9bbfc8", "hero_penguin", true)]
        Penguin,

        [HeroNameAttr(150, "HeroNamePlant", 34, 4, "45ab56", "hero_plant", false)]
        Plant,

        [HeroNameAttr(150, "HeroNameSquid", 35, 4, "5159a6", "hero_squid", false)]
        Squid,

        [HeroNameAttr(150, "HeroNameSquirrel", 36, 4, "d2805a", "hero_squirrel", false)]
        Squirrel,

        [HeroNameAttr(150, "HeroNameWorm", 37, 4, "efb07e", "hero_worm", true)]
        Worm
    }
}
