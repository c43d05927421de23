/*
 * Picks one of four sticky-hit sound themes at random from a single shared System.Random.
 */
using System;

namespace Syvitix.Assets.Code.Component.SoundManager
{
    public static class SoundUtil
    {
        private static readonly Random _random = new Random();

        public static SoundTheme GetRandomStickyHitSound()
        {
            // Next(4) returns 0 to 3, so each case has a one-in-four chance and the default branch
            // is never taken.
            int randomNumber = _random.Next(4);
            switch (randomNumber)
            {
                case 0:
                    return SoundTheme.StickyHit0;
                case 1:
                    return SoundTheme.StickyHit1;
                case 2:
                    return SoundTheme.StickyHit2;
                case 3:
                    return SoundTheme.StickyHit3;
                default:
                    throw new Exception("Haven't sticky sound theme");
            }
        }
    }
}
