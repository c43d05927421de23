/*
 * Translates a Text once at Start, using the text typed into the component as the lookup key.
 */
using Syvitix.Assets.Code.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.SharedUi.TextUtil
{
    [RequireComponent(typeof(Text))]
    public class AutoTranslatedTextComponent : MonoBehaviour
    {
        private void Start()
        {
            var textComponent = GetComponent<Text>();
            textComponent.text = Translations.GetTranslations(textComponent.text);
        }
    }
}
