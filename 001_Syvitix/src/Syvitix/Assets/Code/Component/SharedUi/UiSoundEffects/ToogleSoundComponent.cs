/*
 * Plays the chosen SoundTheme each time the attached Toggle changes value, whether it turns on or
 * off.
 */
using Syvitix.Assets.Code.Component.SoundManager;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.SharedUi.UiSoundEffects
{
    [RequireComponent(typeof(Toggle))]
    public class ToogleSoundComponent : MonoBehaviour
    {
        public SoundTheme SoundTheme;
        private void Start()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(Call);
        }

        private void Call(bool arg0)
        {
            // The new toggle value is ignored; disabling this component keeps the listener but
            // mutes it.
            if (enabled)
                Sound.PlaySound(SoundTheme);
        }
    }
}
