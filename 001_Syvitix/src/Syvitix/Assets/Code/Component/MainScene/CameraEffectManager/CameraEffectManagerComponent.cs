/*
 * Routes show and hide requests for a CameraEffect key to the matching component in an Inspector
 * list, and keeps a static handle to itself that is set in Start.
 */
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Component.MainScene.CameraEffect;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MainScene.CameraEffectManager
{
    public class CameraEffectManagerComponent : MonoBehaviour, ICameraEffectManagerComponent
    {
        public static ICameraEffectManagerComponent Instance { get; private set; }
        private void Start()
        {
            Instance = this;
        }

        public List<CameraEffectWithKey> CameraEffectsWithKey;

        public void ShowEffect(CameraEffect cameraEffect)
        {
            // This is a linear search, so with duplicate keys only the first entry is used, and a
            // key with no entry makes the call do nothing.
            var effectComponent = CameraEffectsWithKey.FirstOrDefault(s => s.EffectName == cameraEffect);
            if (effectComponent == null) return;
            effectComponent.CameraEffectComponent.Show();
        }

        public void HideEffect(CameraEffect cameraEffect)
        {
            var effectComponent = CameraEffectsWithKey.FirstOrDefault(s => s.EffectName == cameraEffect);
            if (effectComponent == null) return;
            effectComponent.CameraEffectComponent.Hide();
        }
    }
}
