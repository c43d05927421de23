// The Menu and Settings scenes' content: the gift button under the menu panel; the settings' volume sliders (0..100, as set
// in the scene file), the wall-scroll toggle, the promo-code field and the player's hand on the sliders and the toggle.
using Assets.Code.Component.MenuScene.GiftButton;
using Syvitix;
using Syvitix.Assets.Code.Component.MainScene.HeroAvailebleNewLabel;
using Syvitix.Assets.Code.Component.MenuScene;
using Syvitix.Assets.Code.Component.MenuScene.TutorialManagerMenu;
using Syvitix.Assets.Code.Component.SettingsScene;
using Syvitix.Assets.Code.Component.SharedUi.UiSoundEffects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Scene = Syvitix.Assets.Code.Util.Scene.Scene;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddMenuAndSettingsContent()
        {
            // The menu gets a "PanelMenu" child that holds the gift button and the new-hero label.
            Content[Scene.Menu] = root =>
            {
                var menu = root.GetComponentInChildren<MenuSceneComponent>(true);
                menu.PanelMenu = Add(root, "PanelMenu");
                Add(menu.PanelMenu, "GiftButton", typeof(GiftButtonComponent));
                // SharedTutorial returns the tutorial manager it added, so the label can be
                // assigned to its NewHeroInShopLabel in the same statement.
                SharedTutorial<TutorialManagerMenuComponent>(root, Scene.Menu).NewHeroInShopLabel = Add(menu.PanelMenu, "NewHeroLabel", typeof(HeroAvailebleNewLabelComponent));
            };
            Content[Scene.Settings] = root =>
            {
                var settings = root.GetComponentInChildren<SettingsSceneComponent>(true);
                settings.MusicVolumeSlider = VolumeSlider(root, "MusicVolumeSlider", settings.SliderMusicValueChange);
                settings.EffectsColumeSlider = VolumeSlider(root, "EffectsVolumeSlider", settings.SliderEffectsValueChange);
                // The same object carries the Toggle and ToogleSoundComponent. Only the Toggle is
                // stored in the settings.
                settings.ScrollToggle = Add(root, "ScrollToggle", typeof(Toggle), typeof(ToogleSoundComponent)).GetComponent<Toggle>();
                settings.InputPromoCodeText = Add(root, "InputPromoCodeText", typeof(Text)).GetComponent<Text>();
                // The input field displays its text through the same Text component that the
                // settings read as InputPromoCodeText.
                Add(root, "PromoCodeInput", typeof(InputField)).GetComponent<InputField>().textComponent = settings.InputPromoCodeText;
                // SettingsControls receives the scene's settings component directly through its
                // Settings field.
                Add(root, "SettingsControls", typeof(SettingsControls)).GetComponent<SettingsControls>().Settings = settings;
            };
        }

        private static Slider VolumeSlider(GameObject root, string name, UnityAction onChange)
        {
            var slider = Add(root, name, typeof(Slider)).GetComponent<Slider>();
            // The slider keeps Unity's default minimum of 0, so its range becomes 0 to 100.
            slider.maxValue = 100;
            // The listener discards the new value v and calls onChange with no arguments. For
            // example, dragging to 40 just calls the handler, which then has to read the slider
            // itself.
            slider.onValueChanged.AddListener(v => onChange());
            return slider;
        }
    }
}
