/*
 * Reads each tutorial step's settings from the TutorialInGameAttr attached to its enum value. It
 * also keeps a list of all steps in the order Enum.GetValues returns, sorted by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Util;

namespace Syvitix.Assets.Code.Component.GameScene.TutorialManager
{
    public static class TutorialInGameExtensions
    {
        private static List<TutorialInGame> _tutorilInGameList;

        /// <summary>
        /// Built on the first call and cached. Every caller receives the same list instance, so a
        /// change made through one caller is seen by all.
        /// </summary>
        public static List<TutorialInGame> GetTutorialList()
        {
            return _tutorilInGameList ??
                   (_tutorilInGameList =
                       Enum.GetValues(typeof(TutorialInGame)).Cast<TutorialInGame>().ToList());
        }

        public static float GetDelayBeforeCameraShow(this TutorialInGame tutorialInGame)
        {
            // The cast gives null for a value without a TutorialInGameAttr, and reading the
            // property then throws NullReferenceException. The same holds for the other readers
            // here.
            return (tutorialInGame.GetAttr() as TutorialInGameAttr).DelayBeforeShowCameraMask;
        }

        public static string GetDescriptionKey(this TutorialInGame tutorialInGame)
        {
            return (tutorialInGame.GetAttr() as TutorialInGameAttr).DescriptionKey;
        }

        /// <summary>
        /// Resolves the step's description key through Translations into display text.
        /// </summary>
        public static string GetTutorialTranslatedText(this TutorialInGame tutorialInGame)
        {
            var descriptionKey = tutorialInGame.GetDescriptionKey();
            return Translations.GetTranslations(descriptionKey);
        }

        public static bool IsNeedShowTapImage(this TutorialInGame tutorialInGame)
        {
            return (tutorialInGame.GetAttr() as TutorialInGameAttr).IsNeedShowTapImage;
        }

        public static bool IsMoveTapTextToCentre(this TutorialInGame tutorialInGame)
        {
            return (tutorialInGame.GetAttr() as TutorialInGameAttr).IsMoveTapTextToCentre;
        }

    }
}
