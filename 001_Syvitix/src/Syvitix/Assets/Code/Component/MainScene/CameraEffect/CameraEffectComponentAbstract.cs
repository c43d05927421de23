/*
 * Defines the base class that every camera effect overrides with Show and Hide, and a serializable
 * pair that links an effect component to its CameraEffect key.
 */
using System;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MainScene.CameraEffect
{
    public abstract class CameraEffectComponentAbstract : MonoBehaviour
    {
        public Animator Animator;

        public abstract void Show();
        public abstract void Hide();
    }

    [Serializable]
    public class CameraEffectWithKey
    {
        public CameraEffectComponentAbstract CameraEffectComponent;
        public CameraEffectManager.CameraEffect EffectName;
    }
}
