/*
 * Holds the list of hero names and preview prefabs that the scroll list searches, and a Mask
 * subclass whose raycast check accepts every point.
 */
using System.Collections.Generic;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreviewContainer;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.ScrollList
{
    public class AutoScrollListPrefabDictionaryComponent : MonoBehaviour
    {
        public List<HeroPreview> HeroPreviewList;
    }

    public class MaskCustom : Mask
    {
        public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return true;
        }

    }
}
