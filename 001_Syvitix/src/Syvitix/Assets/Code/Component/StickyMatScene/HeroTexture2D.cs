/*
 * Pairs a hero name with its preview texture for inspector-edited lists.
 */
using System;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyMatScene {
    [Serializable]
    public class HeroTexture2D {
        public HeroName HeroName;
        public Texture2D Texture2D;
    }
}
