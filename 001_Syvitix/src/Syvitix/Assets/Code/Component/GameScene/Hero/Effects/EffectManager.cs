/*
 * Spawns visual effects for the currently selected hero. Each public method takes a prefab from
 * HeroGameManagerComponent's current HeroGame and passes it to AddEffect, which parents the new
 * instance under this object and places it at the given world position. Wall splashes are also
 * rotated to match the hero's direction.
 */
using Syvitix.Assets.Code.Component.GameScene.HeroGameManager;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Hero.Effects
{
    public class EffectManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start; any call through it before this object has started finds null.
        /// </summary>
        public static EffectManager Instance { get; private set; }

        void Start()
        {
            Instance = this;
        }

        public void AddHeroWallSplashEffect(Vector3 position, HeroSpriteStateManagerComponent.HeroSpriteDirection direction)
        {
            var gameObject = AddEffect(position,
                HeroGameManagerComponent.Instance.GetCurrentHeroGame().HeroWallSplashPrefab);
            switch (direction)
            {
                case HeroSpriteStateManagerComponent.HeroSpriteDirection.ToRigth:
                    // Rotates the splash a quarter turn about y to face the hero's direction; the
                    // ToLeft case uses the same values with the sign of y flipped.
                    gameObject.gameObject.transform.rotation = new Quaternion(0.0f, 0.70710677f, 0.0f, 0.70710677f);
                    break;
                case HeroSpriteStateManagerComponent.HeroSpriteDirection.ToLeft:
                    gameObject.gameObject.transform.rotation = new Quaternion(0.0f, -0.70710677f, 0.0f, 0.70710677f);
                    break;
            }
        }

        public void AddHeroToxicDieEffect(Vector3 position)
        {
            AddEffect(position, HeroGameManagerComponent.Instance.GetCurrentHeroGame().HeroToxicDiePrefab);
        }

        public void AddToxicSpalshEffect(Vector3 position)
        {
            AddEffect(position, HeroGameManagerComponent.Instance.GetCurrentHeroGame().HeroToxicSplashEffectPrefab);
        }

        private GameObject AddEffect(Vector3 position, GameObject prefab)
        {
            var effectGameObject = Instantiate(prefab);
            // The next line overrides the position in world space, so only the prefab's local
            // rotation and scale stay relative to this parent.
            effectGameObject.transform.SetParent(gameObject.transform, worldPositionStays:false);
            effectGameObject.transform.position = position;
            return effectGameObject;
        }
    }
}
