/*
 * Plays scene-wide particle effects through a static Instance set in Start. WallDust is the only
 * value handled, and any other value throws ArgumentOutOfRangeException.
 */
using System;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MainScene.MainSceneEffectManager
{
    public class MainSceneEffectManagerComponent : MonoBehaviour
    {
        public static MainSceneEffectManagerComponent Instance { get; private set; }
        public ParticleSystem WallDustParticleSystem;
        private void Start()
        {
            Instance = this;
        }

        public void ShowEffect(MainSceneEffect effect)
        {
            switch (effect)
            {
                case MainSceneEffect.WallDust:
                    WallDustParticleSystem.Play();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("MainSceneEffect", effect, null);
            }
        }
    }
}
