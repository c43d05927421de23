/*
 * Writes the sticky-home rest cost into the sibling Text once at Start; a cost change later is not
 * shown until the component starts again.
 */
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.HeroStickyHomeRest
{
    [RequireComponent(typeof (Text))]
    public class HeroStickyHomeRestPriceTextComponent : MonoBehaviour
    {
        void Start()
        {
            GetComponent<Text>().text = DifficultiesUtil.GetStickyHomeRestCost().ToString();
        }
    }
}
