using System;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using Xunit;

namespace Syvitix.Tests
{
    [Collection("Engine")]
    public class PreferencesTests
    {
        [Fact]
        public void SavedValuesSurviveAReload()
        {
            TestGame.UseFreshData();
            var giftTime = new DateTime(2031, 5, 6, 7, 8, 9);
            Preferences.AvailebleStickyBalls = 7;
            Preferences.NextGrabFreeGiftTime = giftTime;
            Preferences.Save();
            Preferences.AvailebleStickyBalls = 1;

            Application.persistentDataPath = Application.persistentDataPath;
            Preferences.Load();

            Assert.Equal(7, Preferences.AvailebleStickyBalls);
            Assert.Equal(giftTime, Preferences.NextGrabFreeGiftTime);
        }
    }
}
