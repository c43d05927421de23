/*
 * Plays the chosen SoundTheme each time the attached Button is clicked.
 */
using Syvitix.Assets.Code.Component.SoundManager;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.SharedUi.UiSoundEffects
{
    [RequireComponent(typeof(Button))]
    public class ButtonClickSoundComponent : MonoBehaviour
    {
        public SoundTheme SoundTheme;
        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(Call);
        }

        private void Call()
        {
            // The listener stays on the button after Start, so disabling this component is what
            // silences it.
            if (enabled)
                Sound.PlaySound(SoundTheme);
        }
    }
}
