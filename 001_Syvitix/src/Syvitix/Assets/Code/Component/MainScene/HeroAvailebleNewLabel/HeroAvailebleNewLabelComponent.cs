/*
 * Makes this label object visible only when some hero is not opened yet and the total score
 * reaches the sticky mat cost, checking once in Start.
 */
using System.Linq;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MainScene.HeroAvailebleNewLabel
{
    public class HeroAvailebleNewLabelComponent :MonoBehaviour
    {

        void Start()
        {
            gameObject.SetActive(IsNewHeroAvaileble());
        }
        
        private static bool IsNewHeroAvaileble()
        {
            // Except removes the opened names and any duplicates, so an empty result means every
            // listed hero is open.
            var heroNamesNotOpened = HeroNameExtensions.GetHeroNameList().Except(Preferences.OpenedHeroes).ToList();
            return heroNamesNotOpened.Any() && ScoreCounterComponent.Instance.TotalScore >= DifficultiesUtil.GetStickyMatCost();
        }
    }
}
