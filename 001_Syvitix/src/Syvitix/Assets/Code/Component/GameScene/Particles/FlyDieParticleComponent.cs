/*
 * Destroys its game object after one duration of the attached particle system, counted in scaled
 * time from Start, with no start delay added.
 */
using System.Collections;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Particles
{
    public class FlyDieParticleComponent : MonoBehaviour
    {
        void Start ()
        {
            StartCoroutine(WaitStopAndDestroy());
        }

        private IEnumerator WaitStopAndDestroy()
        {
            yield return new WaitForSeconds(GetComponent<ParticleSystem>().duration);
            DestroyImmediate(gameObject);
        }

    }
}
