// Stands in for the player's hand on the Settings scene's slider and toggle (the scene file wires the sliders'
// onValueChanged to SettingsSceneComponent): drags a volume slider to a value, flips the wall-scroll toggle.
using Syvitix.Assets.Code.Component.SettingsScene;
using UnityEngine;

namespace Host
{
    public class SettingsControls : MonoBehaviour
    {
        public SettingsSceneComponent Settings;

        public void Music(float value)
        {
            Settings.MusicVolumeSlider.value = value;
        }

        public void Effects(float value)
        {
            Settings.EffectsColumeSlider.value = value;
        }

        public void Scroll(bool isOn)
        {
            Settings.ScrollToggle.isOn = isOn;
        }
    }
}
