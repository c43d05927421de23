/*
 * Non-generic UnityEvent subclasses marked Serializable, so the inspector can show and wire them:
 * one carries a float, the other a HeroName.
 */
using System;

using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreviewContainer;
using Syvitix.Assets.Code.Extensions;

using UnityEngine;
using UnityEngine.Events;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.ScrollList
{
    [Serializable]
    public class HeroMoveAction : UnityEvent<float>
    {
    }
    [Serializable]
    public class HeroChangeAction : UnityEvent<HeroName>
    {
    }
}
