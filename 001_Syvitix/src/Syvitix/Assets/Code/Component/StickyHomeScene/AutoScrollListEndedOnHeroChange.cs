using UnityEngine;
using UnityEngine.Events;

namespace Syvitix.Assets.Code.Component.StickyHomeScene
{

    /// <summary>
    /// Евен ресивит выбранный сейчас героя
    /// </summary>
    [System.Serializable]
    public class AutoScrollListEndedOnHeroChange : UnityEvent<HeroName>
    {
    }
}
