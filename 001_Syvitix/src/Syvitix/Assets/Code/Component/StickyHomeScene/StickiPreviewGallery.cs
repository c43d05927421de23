using System;
using System.Collections.Generic;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyHomeScene
{
    /// <summary>
    /// Обучает логику класса со сылками привьюшек для стикера
    /// </summary>
    [Serializable]
    public class PrefabByHeroName
    {
        public GameObject Prefab;
        public HeroName HeroName;
    }
    public class StickiPreviewGallery : MonoBehaviour
    {
        #region fileds
        /// <summary>
        /// Each hero needs an entry here. Lookups take the first match and fail when none exists.
        /// </summary>
        public List<PrefabByHeroName> PrefabByHeroNames;
        #endregion
    }
}
