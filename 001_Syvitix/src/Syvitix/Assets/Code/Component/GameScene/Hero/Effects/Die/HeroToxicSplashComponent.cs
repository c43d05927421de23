/*
 * Destroys the object it is attached to 1.8 seconds after the object starts, through a coroutine
 * started in Start.
 */
using System.Collections;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Hero.Effects.Die
{
    public class HeroToxicSplashComponent : MonoBehaviour
    {
        private const float DelayDestroy = 1.8f;

        void Start()
        {
            StartCoroutine(DestroyWithDelay());
        }

        private IEnumerator DestroyWithDelay()
        {
            yield return new WaitForSeconds(DelayDestroy);
            DestroyImmediate(gameObject);
        }
    }
}
