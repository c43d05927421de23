/*
 * Destroys its game object once the attached particle system's start delay plus duration has
 * passed, counted in scaled time from Start.
 */
using System.Collections;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Particles
{
    public class DieParticle : MonoBehaviour
    {
        void Start()
        {
            var particle = GetComponent<ParticleSystem>();
            StartCoroutine(DestroyWithParticleDellays(particle.duration + particle.startDelay));

        }

        private IEnumerator DestroyWithParticleDellays(float delay)
        {
            yield return new WaitForSeconds(delay);
            DestroyImmediate(gameObject);
        }
    }
}
