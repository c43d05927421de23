/*
 * Enables the sibling Animator only when both the egg-parents list and the restoring-heroes list
 * are empty, judged once at Start from saved preferences.
 */
using System.Linq;
using Syvitix.Assets.Code.Util;
using UnityEngine;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.HeroStickyHomeRest
{
    [RequireComponent(typeof (Animator))]
    public class HeroStickyHomeTableWithTExtComponent : MonoBehaviour
    {
        void Start()
        {
            GetComponent<Animator>().enabled = !PreferencesUtil.Preferences.EggParentsHeroesList.Any()
                                               && !PreferencesUtil.Preferences.RestoringHeroNameList.Any();
        }
    }
}
