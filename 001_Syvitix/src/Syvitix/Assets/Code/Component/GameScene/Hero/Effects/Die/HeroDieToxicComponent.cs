/*
 * Destroys the object it is attached to one second after the object starts, through a coroutine
 * started in Start.
 */
using System.Collections;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Hero.Effects.Die
{
    public class HeroDieToxicComponent : MonoBehaviour
    {
        private const float DelayToDestroy = 1.0f;

        void Start()
        {
            StartCoroutine(WaitAndDestroy());
        }

        private IEnumerator WaitAndDestroy() {
            yield return new WaitForSeconds(DelayToDestroy);
            DestroyImmediate(gameObject);
        }
    }
}
