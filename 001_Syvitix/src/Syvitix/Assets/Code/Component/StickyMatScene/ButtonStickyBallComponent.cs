/*
 * Shows the hero won from the machine as a sprite and plays the related animations. IsHide gates
 * the cycle: Show fires "Show" only while IsHide is true and then clears it, and OnShowed sets it
 * again. GrabAsync swaps in the won hero's texture, fires "Grab", and returns an enumerator that
 * keeps a caller's coroutine waiting until IsHide turns true. Calling GrabAsync while IsHide is
 * already true changes nothing and returns an empty coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Util.Coroutine;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyMatScene {
    public class ButtonStickyBallComponent : MonoBehaviour {
        public Animator Animator;
        public List<HeroTexture2D> HeroPreviewTextureList;

        public SpriteRenderer HeroPreviewSprite;
        public ParticleSystem ParticleSystemTop;
        public ParticleSystem ParticleSystemBot;

        private const string AnimatorShowTrigerKey = "Show";
        private const string AnimatorGrabTrigerKey = "Grab";

        public bool IsHide { get; private set; }

        public void OnShowed() {
            IsHide = true;
        }

        public IEnumerator GrabAsync(HeroName heroName) {
            if (IsHide) {
                return new EmptyCoroutine();
            }
            // First throws InvalidOperationException when no list entry has this hero name.
            var resHeroTexture2D = HeroPreviewTextureList.First(heroTexture => heroTexture.HeroName == heroName);
            var heroTexture2D = resHeroTexture2D.Texture2D;

            // Uses the whole texture with a centre pivot (0.5, 0.5). It reuses the current
            // sprite's pixelsPerUnit, so a sprite must already be assigned.
            HeroPreviewSprite.sprite = Sprite.Create(heroTexture2D, new Rect(0.0f, 0.0f, heroTexture2D.width, heroTexture2D.height), Vector2.one / 2f,  HeroPreviewSprite.sprite.pixelsPerUnit);;
            Animator.SetTrigger(AnimatorGrabTrigerKey);
            // The wait ends only when OnShowed sets IsHide to true.
            return new WaitForState(this, true);
        }

        public void Show() {
            if (!IsHide) {
                return;
            }
            IsHide = false; 
            Animator.SetTrigger(AnimatorShowTrigerKey);
        }

        /// <summary>
        /// Plays the top and bottom particle systems together.
        /// </summary>
        public void AnimationStickyBallCrash() {
            ParticleSystemTop.Play();
            ParticleSystemBot.Play();

        }

        /// <summary>
        /// Nested wait: MoveNext returns true while IsHide differs from the wanted state. Current
        /// stays null, so Unity checks again on the next frame.
        /// </summary>
        class WaitForState : IEnumerator {
            private readonly ButtonStickyBallComponent _buttonStickyBallComponent;
            private readonly bool _waitedState;

            public WaitForState(ButtonStickyBallComponent buttonStickyBallComponent, bool waitedState) {
                _waitedState = waitedState;
                _buttonStickyBallComponent = buttonStickyBallComponent;
            }

            public bool MoveNext() {
                return _buttonStickyBallComponent.IsHide != _waitedState;
            }

            public void Reset() { }

            public object Current { get; private set; }
        }
    }
}
