/*
 * Holds the hero preview on screen and swaps it for the next or previous hero. Start clears any
 * children, orders the prefab list and spawns the hero saved in preferences without animation. A
 * caller then pairs HideCurrent and ShowNextAsync, yielding on each. GetNextHeroName picks which
 * hero comes next by stepping through the full hero list and wrapping at either end.
 * HeroChosenPreviewComponentCurrent and LastChosenHeroName record the shown hero and change only
 * once a show completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreview;
using Syvitix.Assets.Code.Component.HeroChosenScene.NewActionButon;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Coroutine;
using UnityEngine;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreviewContainer
{
    public class HeroChosenPreviewContainerComponent : MonoBehaviour
    {
        public List<HeroPreview> HeroPreviewList;

        public HeroChosenPreviewConmponent HeroChosenPreviewComponentCurrent { get; private set; }
        public HeroName? LastChosenHeroName { get; private set; }

        private void Start()
        {
            // DestroyImmediate removes the child at once, so childCount drops on each pass; a
            // deferred Destroy would leave the count unchanged and the loop would not end.
            while (transform.childCount > 0)
            {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }

            // Sorting changes only this list; GetNextHeroName walks
            // HeroNameExtensions.GetHeroNameList instead.
            HeroPreviewList = HeroPreviewList.OrderBy(s => s.HeroName.GetHeroOrderNumber()).ToList();

            LoadCurrentChosenHero();
        }

        public void Load()
        {
            
        }
        

        private void LoadCurrentChosenHero()
        {
            HeroName nextHeroName = PreferencesUtil.Preferences.CurrentHeroName;
            // First throws InvalidOperationException if no HeroPreview entry matches the saved
            // hero.
            GameObject nextHeroGameObject = Instantiate(HeroPreviewList.First(s => s.HeroName == nextHeroName).HeroPreviewPrefab);
            nextHeroGameObject.transform.SetParent(transform);
            HeroChosenPreviewConmponent nextHeroChosenPreviewComponent = nextHeroGameObject.GetComponent<HeroChosenPreviewConmponent>();
            // Starts with the shadow flag off and skips the show animation, so the saved hero is
            // visible from the first frame.
            nextHeroChosenPreviewComponent.SetShadowVisible(false);
            nextHeroChosenPreviewComponent.ShowWithouAnimations();
            HeroChosenPreviewComponentCurrent = nextHeroChosenPreviewComponent;
            LastChosenHeroName = nextHeroName;
        }

        public IEnumerator HideCurrent(HeroChosenPreviewAnimationDirection direction)
        {
            if (HeroChosenPreviewComponentCurrent == null)
            {
                yield break;
            }

            // The field is not cleared; after Destroy, Unity's == null makes it read as null, and
            // GetNextHeroName then falls back to LastChosenHeroName.
            HeroChosenPreviewConmponent objectToDestroy = HeroChosenPreviewComponentCurrent;

            yield return StartCoroutine(objectToDestroy.Hide(direction));
            // Runs only after the hide wait finishes, that is, once the preview's IsAnimated has
            // been cleared.
            Destroy(objectToDestroy.gameObject);
        }


        public IEnumerator ShowNextAsync(HeroChosenPreviewAnimationDirection direction, HeroName nextHeroName, bool isShadowShow)
        {
            GameObject nextHeroGameObject = Instantiate(HeroPreviewList.First(s => s.HeroName == nextHeroName).HeroPreviewPrefab);
            nextHeroGameObject.transform.SetParent(transform);
            HeroChosenPreviewConmponent nextHeroChosenPreviewComponent = nextHeroGameObject.GetComponent<HeroChosenPreviewConmponent>();
            // The shadow flag is applied before the show starts, so the chosen sprite is already
            // in place as the preview appears.
            nextHeroChosenPreviewComponent.SetShadowVisible(isShadowShow);
            yield return StartCoroutine(nextHeroChosenPreviewComponent.Show(direction));
            // Current and LastChosenHeroName are updated only after the show wait ends.
            HeroChosenPreviewComponentCurrent = nextHeroChosenPreviewComponent;
            LastChosenHeroName = nextHeroName;
        }


        public HeroName GetNextHeroName(HeroChosenPreviewAnimationDirection direction)
        {
            List<HeroName> heroNameList = HeroNameExtensions.GetHeroNameList();
            int currentHeroIndex = -1;

            if (HeroChosenPreviewComponentCurrent != null)
            {
                currentHeroIndex = heroNameList.IndexOf(HeroChosenPreviewComponentCurrent.HeroName);
            }
            else if(LastChosenHeroName != null)
            {
                currentHeroIndex = heroNameList.IndexOf(LastChosenHeroName.Value);
            }
            else
            {
                return heroNameList.First();
            }

            // Example with four heroes: index 0 with Rigth gives 3, index 2 with Rigth gives 1,
            // index 3 with Left gives 0, and index 1 with Left gives 2.
            int nextHeroIndex = 0;

            switch (direction)
            {
                case HeroChosenPreviewAnimationDirection.Rigth:

                    // A name missing from the list gives index -1, which Rigth maps to the last
                    // hero and Left maps to 0.
                    if (currentHeroIndex <= 0)
                    {
                        nextHeroIndex = heroNameList.Count - 1;
                    }
                    else
                    {
                        nextHeroIndex = currentHeroIndex - 1;
                    }

                    break;
                case HeroChosenPreviewAnimationDirection.Left:
                    if (currentHeroIndex >= heroNameList.Count - 1)
                    {
                        nextHeroIndex = 0;
                    }
                    else
                    {
                        nextHeroIndex = currentHeroIndex + 1;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }

            // With an empty hero list, ElementAt throws on either direction.
            return heroNameList.ElementAt(nextHeroIndex);
        }
    }


    /// <summary>
    /// Inspector pairing of a hero with the prefab spawned for it; the prefab's root needs a
    /// HeroChosenPreviewConmponent, since the GetComponent result is used without a null check.
    /// </summary>
    [Serializable]
    public class HeroPreview
    {
        public HeroName HeroName;
        public GameObject HeroPreviewPrefab;
    }
}
