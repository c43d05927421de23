/*
 * Drives the settings screen. Init loads music, effects and wall-scroll values from
 * PreferencesUtil into the controls, and SaveSettings writes them back. Sliders play a preview
 * sound while they move, and the screen also handles promo codes, social login and leaving the
 * scene. A promo code is first matched locally and otherwise posted as JSON to a server, whose
 * reply may unlock and select a hero. Each navigation coroutine follows one pattern: disable the
 * EventSystem, close the wall, wait, open a scene through SceneLoader, reopen the wall, re-enable
 * input, then destroy this scene. Dialogs replace SharedUiManager's done and back handlers for a
 * while and restore the saved ones when they close.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Scene;
using Syvitix.Assets.Code.Component.MusicManager;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SoundManager;
using Syvitix.Assets.Code.Util.Coroutine;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Util.Promotion;
using Syvitix.Assets.Code.Component.SharedUi.UiSoundEffects;
using Newtonsoft.Json;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.SettingsScene
{
    public class SettingsSceneComponent : MonoBehaviour, ISceneManager
    {
        #region Public

        /// <summary>
        /// Root object of this screen; every navigation coroutine destroys it as its last step.
        /// </summary>
        public GameObject SceneContent;

        public Text InputPromoCodeText;
        public Slider MusicVolumeSlider;
        public Slider EffectsColumeSlider;
        public Toggle ScrollToggle;
        public Button VkLoginLogoutButton;
        public Text VkLoginLogoutText;

        #endregion

        #region Private

        /// <summary>
        /// Translation keys for the error dialog: the first for a failed or unmatched code, the
        /// second for a code the server reports as ALLREADY_GRABBED.
        /// </summary>
        private const string PromocodeActivateError = "PROMOCODE_ERROR";
        private const string PromocodeActivateAllready = "PROMOCODE_ALL_READY_ACTIVATE";

        /// <summary>
        /// True while a slider's preview sound is playing. SetPlayed clears the flag after the
        /// clip's length, so a drag that fires many change events plays at most one sound per clip
        /// duration.
        /// </summary>
        private bool IsMusicChangeSoundPlaying;
        private bool IsEffectChangeSoundPlaying;
        /// <summary>
        /// Both start false, so the first change event is swallowed instead of changing volume or
        /// playing a sound. Setting the stored value in Init may raise that event if the slider is
        /// wired to these handlers. Init then sets both flags true in case no event fired.
        /// </summary>
        private bool MusicSliderInited = false;
        private bool EffectSliderInited = false;

        /// <summary>
        /// Translation keys for the login button label, chosen by UpdateSocialButtonsState.
        /// </summary>
        private const string KeyVkLogin = "VK_LOGIN";
        private const string KeyVkLogout = "VK_LOGOUT";

        /// <summary>
        /// Endpoint and app id used by TryActivateServerPromocodeAsync; the id travels in the JSON
        /// body, not in the URL.
        /// </summary>
        string promocodeurl = "http://promocode.example/api/promocode/activate";
        string procomodeAppId = "YOUR_PROMOCODE_APP_ID";
        #endregion

        #region Promocodes

        private void TryActivateServerPromocode(string code)
        {
            StartCoroutine(TryActivateServerPromocodeAsync(code));
        }

        /// <summary>
        /// Posts AppId and Code as JSON and routes the reply. A transport error, or a body that
        /// doesn't deserialize to a PromocodeResponse, shows the connection dialog; otherwise
        /// ShowPromoCodeServerResult acts on the status.
        /// </summary>
        private IEnumerator TryActivateServerPromocodeAsync(string code)
        {
            var request = new PromocodeRequest
            {
                AppId = procomodeAppId,
                Code = code
            };

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            // Passing a body makes WWW send a POST; the JSON string is encoded as ASCII bytes.
            var pData = Encoding.ASCII.GetBytes(JsonUtility.ToJson(request));

            using (var api = new WWW(promocodeurl, pData, headers))
            {
                // Yielding the WWW suspends the coroutine until the request finishes; the using
                // block disposes it afterwards.
                yield return api;
                Debug.Log("PROMOCODE" + api.text);
                if (!string.IsNullOrEmpty(api.error))
                {
                    ShowNeedInternetConnection();
                    yield break;
                }

                PromocodeResponse response = null;
                // A malformed body throws JsonException, which is swallowed here. It then meets
                // the same null check as an empty body, which deserializes to null.
                try
                {
                    response = JsonConvert.DeserializeObject<PromocodeResponse>(api.text);
                }
                catch (JsonException)
                {
                }
                if (response == null)
                {
                    ShowNeedInternetConnection();
                    yield break;
                }

                ShowPromoCodeServerResult(response);
            }
        }

        /// <summary>
        /// Saves the current done and back handlers and hides the done button before showing the
        /// connection dialog. Closing the dialog, through its own callback or through done or back,
        /// restores both handlers and shows the done button again.
        /// </summary>
        private void ShowNeedInternetConnection()
        {
            var lastDoneAction = SharedUiManager.Instance.OnDoneMenuClick;
            var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;
            SharedUiManager.Instance.HideDoneButton();
            var baseDialog = OffersManagerComponent.ShowNeedStableInternetConnectionComponent(x =>
            {
                StartCoroutine(x.HideAsync());
                SharedUiManager.Instance.OnDoneMenuClick = lastDoneAction;
                SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                SharedUiManager.Instance.ShowDoneButton();
            });

            // Done and hardware back share one closure that hides the dialog captured here, while
            // the dialog's own callback hides the instance passed to it.
            SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
            {
                StartCoroutine(baseDialog.HideAsync());
                SharedUiManager.Instance.OnDoneMenuClick = lastDoneAction;
                SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                SharedUiManager.Instance.ShowDoneButton();
            };
        }

        private void ShowPromoCodeServerResult(PromocodeResponse response)
        {
            // Analytics receives 100 for SUCCESS and 0 for any other status; statuses other than
            // the three handled below show no dialog.
            Syvitix.Assets.Code.Util.Analytics.LogEvent(AnalyticsEvent.TryActivatePromocode, response.Status == PromocodeResponseStatus.SUCCESS ? 100 : 0);
            switch (response.Status)
            {
                case PromocodeResponseStatus.SUCCESS:
                    {
                        // PromoId names a hero. Both sides are lowercased before comparing, so a
                        // PromoId of "Abc" matches a name key "abc". A match opens the hero
                        // screen; if the loop finds no match, it falls through to the error
                        // dialog.
                        var names = HeroNameExtensions.GetHeroNameList();
                        for (int i = 0; i < names.Count; i++)
                        {
                            if (names[i].GetNameKey().ToLowerInvariant() == response.PromoId.ToLowerInvariant())
                            {
                                var heroName = names[i];
                                // Guards AddOpenedHero so it is called only for a hero not yet in
                                // OpenedHeroes.
                                if (!PreferencesUtil.Preferences.OpenedHeroes.Contains(heroName))
                                    PreferencesUtil.Preferences.AddOpenedHero(heroName);

                                PreferencesUtil.Preferences.CurrentHeroName = heroName;
                                StartCoroutine(ShowShopAsync());
                                // Returns at once so the error dialog after the loop shows only
                                // when no name matched.
                                return;
                            }
                        }

                        ShowErrorDialog(PromocodeActivateError);
                    }
                    break;
                case PromocodeResponseStatus.ERROR:
                    {
                        ShowErrorDialog(PromocodeActivateError);
                    }
                    break;
                case PromocodeResponseStatus.ALLREADY_GRABBED:
                    {
                        ShowErrorDialog(PromocodeActivateAllready);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows a translated message in a confirm dialog, with the done and settings buttons
        /// hidden. onClose runs from hardware back or from any dialog result. It restores the back
        /// handler saved here and shows the done button.
        /// </summary>
        private void ShowErrorDialog(string erroKey)
        {
            SharedUiManager.Instance.HideDoneButton();
            SharedUiManager.Instance.HideSettingsButton();

            var lasthardWareBackClick = SharedUiManager.Instance.OnHardWareBackClick;
            var message = Translations.GetTranslations(erroKey);

            // Declared before onClose so the closure captures the variable rather than its current
            // null value, and hides whatever dialog ShowDialog returns.
            DialogConfirmComponent dialog = null;

            Action onClose = () =>
            {
                SharedUiManager.Instance.ShowDoneButton();
                SharedUiManager.Instance.OnHardWareBackClick = lasthardWareBackClick;
                StartCoroutine(dialog.HideAsync());
            };

            SharedUiManager.Instance.OnHardWareBackClick = onClose;

            dialog = DialogConfirmManager.Instance.ShowDialog(DialogConfirmName.Base, message, result =>
            {
                onClose.Invoke();
            });
        }

        private IEnumerator ShowShopAsync()
        {
            // Clearing the selection and disabling the EventSystem blocks input for the whole
            // transition; it is re-enabled only after the wall reopens.
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.HeroChosen, MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            // Destruction comes last because the coroutine runs on this component. If SceneContent
            // contains it, destroying it earlier would stop the coroutine before the new scene
            // opened.
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Settings);
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Installs this screen's handlers on the shared UI. The settings button is hidden and its
        /// click returns to the menu. The done button is shown, and both done and hardware back
        /// lead to Done.
        /// </summary>
        public void OnShow()
        {
            SharedUiManager.Instance.OnSettingsClick = OnSettingsClick;
            SharedUiManager.Instance.HideSettingsButton();
            SharedUiManager.Instance.OnDoneMenuClick = OnDoneMenuClick;
            SharedUiManager.Instance.ShowDoneButton();
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;
        }

        private void OnHardWareBackClick()
        {
            OnDoneMenuClick();
        }

        private void OnDoneMenuClick()
        {
            Done();
        }

        #endregion

        #region Events

        public void AboutClick()
        {
            NavigateToPerfomanceWindow();
        }

        public void Done()
        {
            StartCoroutine(NavigateBakcAndSave());
        }

        private IEnumerator NavigateBakcAndSave()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            // Settings are written after the wall has closed and before the back scene opens.
            SaveSettings();
            yield return new WaitForSeconds(0.2f);
            yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Settings);
        }

        /// <summary>
        /// Uses InputPromoCodeText.text for both lookups. Text that maps to a PromoCode handled by
        /// ActivatePromocode is applied locally. Anything else, including a recognized but
        /// unhandled code, goes to the server with surrounding whitespace trimmed.
        /// </summary>
        public void PromocodeInputEnd(string code)
        {
            var promoCode = InputPromoCodeText.text.GetPromoCodeByString();
            if (promoCode.HasValue)
            {
                if (ActivatePromocode(promoCode.Value))
                    return;
            }

            TryActivateServerPromocode(InputPromoCodeText.text.Trim());
        }

        /// <summary>
        /// Returns true only for codes handled on the device, here just ActivatePerfomance; false
        /// tells the caller to try the server.
        /// </summary>
        private bool ActivatePromocode(PromoCode promoCode)
        {
            switch (promoCode)
            {
                case PromoCode.ActivatePerfomance:
                    {
                        NavigateToPerfomanceWindow();
                        return true;
                    }
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Opens Scene.About; reached both from the About button and from the ActivatePerfomance
        /// code.
        /// </summary>
        private void NavigateToPerfomanceWindow()
        {
            StartCoroutine(NavigateToPerfomanceWindowAsync());
        }

        private IEnumerator NavigateToPerfomanceWindowAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.About, MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Settings);
        }

        #endregion

        #region Navigates

        /// <summary>
        /// While this screen is open, the settings button returns to the previous scene; unlike
        /// Done, this path does not call SaveSettings itself.
        /// </summary>
        private void OnSettingsClick()
        {
            StartCoroutine(NavigateToMenuAsync());
        }

        private IEnumerator NavigateToMenuAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Settings);
        }

        #endregion

        #region Actions

        public void OnExitClick()
        {
            // Input is disabled and never re-enabled here, since the application quits once the
            // wall has closed.
            EventSystem.current.enabled = false;
            StartCoroutine(ExitAsync());
        }

        IEnumerator ExitAsync()
        {
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            Application.Quit();
        }

        public void OnReset()
        {
            EventSystem.current.enabled = false;
            StartCoroutine(ResetAsync());
        }

        IEnumerator ResetAsync()
        {
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            // Clears every stored preference after the wall closes and before quitting.
            PreferencesUtil.Preferences.DeleteAll();
            Application.Quit();
        }

        /// <summary>
        /// Saves settings and drops the login-status subscription added in Init. OnDisable removes
        /// it again; removing a handler that isn't subscribed has no effect.
        /// </summary>
        public void OnHide()
        {
            SaveSettings();
            SocialManager.Instance.OnLoginStatusChanged -= UpdateSocialButtonsState;
        }

        #endregion

        #region Init

        /// <summary>
        /// Has no yield, so it runs as an ordinary method: all setup happens when Init is called.
        /// The returned EmptyCoroutine only satisfies the IEnumerator return type.
        /// </summary>
        public IEnumerator Init()
        {
            // Preferences store each volume as the slider value divided by 100. A stored 0.5 shows
            // as 50, and SaveSettings turns 50 back into 0.5.
            MusicVolumeSlider.value = PreferencesUtil.Preferences.MusicVolume * 100;
            EffectsColumeSlider.value = PreferencesUtil.Preferences.EffectsVolume * 100;
            MusicSliderInited = EffectSliderInited = true;
            
            // The toggle's ToogleSoundComponent, if it has one, is disabled only while the stored
            // scroll flag is assigned, then re-enabled.
            var component = ScrollToggle.GetComponent<ToogleSoundComponent>();
            if (component != null)
            {
                component.enabled = false;
            }
            ScrollToggle.isOn = PreferencesUtil.Preferences.IsWallScrollEnable;
            if (component != null)
            {
                component.enabled = true;
            }

            UpdateSocialButtonsState();
            // Subscribed after the first update so later login changes refresh the label; OnHide
            // and OnDisable unsubscribe.
            SocialManager.Instance.OnLoginStatusChanged += UpdateSocialButtonsState;

            return new EmptyCoroutine(); ;
        }

        /// <summary>
        /// Inverse of the loading in Init: slider values divided by 100 and the toggle state go
        /// back into preferences.
        /// </summary>
        private void SaveSettings()
        {
            PreferencesUtil.Preferences.MusicVolume = MusicVolumeSlider.value / 100;
            PreferencesUtil.Preferences.EffectsVolume = EffectsColumeSlider.value / 100;
            PreferencesUtil.Preferences.IsWallScrollEnable = ScrollToggle.isOn;
        }

        /// <summary>
        /// Applies the music volume on every change. It plays one preview sound, guarded by
        /// IsMusicChangeSoundPlaying until SetPlayed clears the flag.
        /// </summary>
        public void SliderMusicValueChange()
        {
            if (!MusicSliderInited)
            {
                MusicSliderInited = true;
                return;
            }

            Music.SetVolume(MusicVolumeSlider.value / 100);
            if (!IsMusicChangeSoundPlaying)
            {
                IsMusicChangeSoundPlaying = true;
                Sound.PlaySound(SoundTheme.MusicSliderValueChange);
                StartCoroutine(SetPlayed(SoundTheme.MusicSliderValueChange));
            }
        }

        /// <summary>
        /// Same pattern as the music slider, using the effects volume and its own flag.
        /// </summary>
        public void SliderEffectsValueChange()
        {
            if (!EffectSliderInited)
            {
                EffectSliderInited = true;
                return;
            }

            Sound.SetVolume(EffectsColumeSlider.value / 100);
            if (!IsEffectChangeSoundPlaying)
            {
                IsEffectChangeSoundPlaying = true;
                Sound.PlaySound(SoundTheme.EffectSliderValueChange);
                StartCoroutine(SetPlayed(SoundTheme.EffectSliderValueChange));
            }
        }

        /// <summary>
        /// Waits the clip's length, then clears the flag for that theme so the next slider change
        /// can play the sound again; other themes change nothing.
        /// </summary>
        IEnumerator SetPlayed(SoundTheme soundTheme)
        {
            yield return new WaitForSeconds(soundTheme.GetAudioClip().length);
            switch (soundTheme)
            {
                case SoundTheme.EffectSliderValueChange:
                    IsEffectChangeSoundPlaying = false;
                    break;
                case SoundTheme.MusicSliderValueChange:
                    IsMusicChangeSoundPlaying = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The label shows the logout key when logged in and the login key otherwise.
        /// </summary>
        private void UpdateSocialButtonsState()
        {
            if (SocialManager.Instance.IsLogined())
            {
                VkLoginLogoutText.text = Translations.GetTranslations(KeyVkLogout);
            }
            else
            {
                VkLoginLogoutText.text = Translations.GetTranslations(KeyVkLogin);
            }
        }

        /// <summary>
        /// Picks logout or login from the current state; the label is refreshed by the
        /// OnLoginStatusChanged handler, not here.
        /// </summary>
        public void OnLoginLogoutButtonClick()
        {
            if (SocialManager.Instance.IsLogined())
            {
                StartCoroutine(TryVKLogoutAsync());
            }
            else
            {
                StartCoroutine(TryVKLoginAsync());
            }
        }

        private IEnumerator TryVKLoginAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            // Yielding SocialManager's enumerator runs it as a nested coroutine, with input
            // disabled until it finishes.
            yield return SocialManager.Instance.LoginAsync();
            eventSystem.enabled = true;
        }

        private IEnumerator TryVKLogoutAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return SocialManager.Instance.LogoutAsync();
            eventSystem.enabled = true;
        }

        public void OnInviteFriendsButtonClick()
        {
            StartCoroutine(NavigateToInviteFriendsSceneAsync());
        }

        /// <summary>
        /// Навигация на сцену приглашения друзей. Если нет авторизации с соц. сетью, то вначале выполняется авторизация.
        /// </summary>
        private IEnumerator NavigateToInviteFriendsSceneAsync()
        {
            // Проверка логина в соц. сеть.
            if (!SocialManager.Instance.IsLogined())
            {
                yield return SocialManager.Instance.LoginAsync();
                yield return new WaitForEndOfFrame();
            }

            // Если не вошел, то не переходим дальше.
            if (!SocialManager.Instance.IsLogined())
            {
                yield break;
            }
            
            // Same transition as the other navigations, here to Scene.InviteFriendsScene.
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.InviteFriendsScene, MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Settings);
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Pairs with the subscription in Init so a disabled or destroyed screen stops receiving
        /// login updates.
        /// </summary>
        private void OnDisable()
        {
            SocialManager.Instance.OnLoginStatusChanged -= UpdateSocialButtonsState;
        }
        #endregion
    }
}
