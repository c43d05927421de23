/*
 * Destroys the wall splash object 0.55 seconds after it starts, through a coroutine started in
 * Start.
 */
using System.Collections;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Hero.Effects.Game
{
    public class WallSplashEffectComponent : MonoBehaviour
    {
        private static readonly float DelayDie = 0.55f;

        // Use this for initialization
        void Start ()
        {
            StartCoroutine(DieAfterParticlesDie());

        }

        private IEnumerator DieAfterParticlesDie()
        {
            yield return new WaitForSeconds(DelayDie);
            DestroyImmediate(gameObject);
        }

    }
}
