/*
 * Plays the assigned particle system, child systems included, after tinting its start color with
 * the given color.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyHomeScene.StickyEgg
{
    public class StyckyEggBrokedParticlesComponent : MonoBehaviour
    {
        public ParticleSystem ParticleSystem;

        public void Spawn(Color color)
        {
            ParticleSystem.startColor = color;
            ParticleSystem.Play(true);
        }
    }
}
