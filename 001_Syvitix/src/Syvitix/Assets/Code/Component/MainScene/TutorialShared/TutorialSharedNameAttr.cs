/*
 * Reads the data attached to each TutorialSharedName value through TutorialSharedNameAttr: a
 * translation key, a delay and the scene the value belongs to. The extension methods cast the
 * result of GetAttr to this attribute, so every value used with them needs one. The full list of
 * values is built once and cached.
 */
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MainScene.TutorialShared
{
    public class TutorialSharedNameAttr : EnumAttr
    {
        public TutorialSharedNameAttr(string translationNameKey, float delayBeforeShow, Scene scene)
        {
            TranslationNameKey = translationNameKey;
            DelayBeforeShow = delayBeforeShow;
            Scene = scene;
        }

        public string TranslationNameKey { get; private set; }
        public float DelayBeforeShow { get; private set; }
        public Scene Scene { get; private set; }
    }

    public static class TutorialSharedNameExtensions
    {
        private static List<TutorialSharedName> _tutorilInGameList;

        public static List<TutorialSharedName> GetTutorialInGameList()
        {
            if (_tutorilInGameList == null)
            {
                // The list is built on the first call and reused afterwards, so every caller
                // shares the same instance, and changing it changes later results.
                _tutorilInGameList = System.Enum.GetValues(typeof(TutorialSharedName)).Cast<TutorialSharedName>().ToList();
            }
            return _tutorilInGameList;
        }

        public static List<TutorialSharedName> GetTutorialListByGameScene(this Scene scene)
        {
            // This filters the cached list by each value's scene and returns a new list on every
            // call.
            return GetTutorialInGameList().Where(s=>s.GetScene() == scene).ToList();
        }

        public static string GetTranslation(this TutorialSharedName tutorialSharedName)
        {
            // The cast throws InvalidCastException if the value carries a different EnumAttr type.
            return Translations.GetTranslations(((TutorialSharedNameAttr)tutorialSharedName.GetAttr()).TranslationNameKey);
        }

        public static float GetDelayBeforeCameraShow(this TutorialSharedName tutorialSharedName)
        {
            return ((TutorialSharedNameAttr)tutorialSharedName.GetAttr()).DelayBeforeShow;
        }

        public static Scene GetScene(this TutorialSharedName tutorialSharedName)
        {
            return ((TutorialSharedNameAttr)tutorialSharedName.GetAttr()).Scene;
        }
    }
}
