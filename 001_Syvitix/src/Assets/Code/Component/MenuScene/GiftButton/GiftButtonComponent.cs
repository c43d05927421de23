/*
 * Drives the menu's free-gift button from server-synchronised time. After an asynchronous sync it
 * either marks time as unavailable, or schedules the next gift and subscribes to a once-per-second
 * ticker. Each tick redraws the countdown, and the text formatter switches the button to the
 * grab-ready state once at most one second is left. A click opens a connection or waiting dialog,
 * or grants the gift, reschedules the next one and runs the timer setup again. The click handler
 * branches on the stored state, so state changes must go through SetState.
 */
using System;
using System.Collections;
using Syvitix;
using Syvitix.Assets.Code.Component.Dialogs;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Component.MenuScene.GiftButton
{
    public class GiftButtonComponent : MonoBehaviour
    {
        [Header("GiftImage")]
        [SerializeField]
        private Animator _imageAnimator;
        private const string AnimatorReadyToGrabKey = "ReadyToGrab";

        [Header("Timer")]
        [SerializeField]
        private Text _timerText;

        /// <summary>
        /// Written only by SetState; OnGiftButtonClick branches on it.
        /// </summary>
        private GiftButtonState _state;

        private void Start()
        {
            StartCoroutine(InitAsync());
        }

        /// <summary>
        /// The sync must finish before InitTimers, because InitTimers reads IsSync and
        /// ServerSyncDateTime.
        /// </summary>
        private IEnumerator InitAsync()
        {
            yield return TimeServerSyncComponet.Sync();
            InitTimers();
        }

        private void InitTimers()
        {
            // With no sync, no ticker listener is added, so the timer text stays cleared and does
            // not update.
            if (!TimeServerSyncComponet.IsSync)
            {
                SetState(GiftButtonState.TimeUnavaileble);
                return;
            }

            // DateTime.MinValue is treated as "no gift scheduled yet", so the first gift is set to
            // the synced now plus the difficulty delay, and the notification is moved to match.
            if (Preferences.NextGrabFreeGiftTime == DateTime.MinValue)
            {
                Preferences.NextGrabFreeGiftTime = TimeServerSyncComponet.ServerSyncDateTime + DifficultiesUtil.GetDelayBeforeFreeGift();
                NotificationManager.Instance.UpdateNotification(NotificationType.FreeGift, Preferences.NextGrabFreeGiftTime);
            }

            // Subscribed only on the synced path; OnDestroy removes it.
            TimeTicker.OnSecondsTick.AddListener(OnOneSecondClick);

            SetState(GiftButtonState.WaitGift);
        }

        private void OnOneSecondClick(TimeSpan timeSpan)
        {
            _timerText.text = GetTimerText(Preferences.NextGrabFreeGiftTime - TimeServerSyncComponet.ServerSyncDateTime);
            // Stops ticking once the deadline is reached. The text drawn just above is then empty,
            // and GetTimerText has already set ReadyToGrab.
            if (Preferences.NextGrabFreeGiftTime <= TimeServerSyncComponet.ServerSyncDateTime)
            {
                TimeTicker.OnSecondsTick.RemoveListener(OnOneSecondClick);
            }
        }

        /// <summary>
        /// Picks the largest unit whose total is strictly over one and rounds it up. For example,
        /// 90 minutes gives TotalHours 1.5, shown as 2 in the hour format. Exactly 60 minutes fails
        /// the hour test and shows 60 in the minute format.
        /// </summary>
        private string GetTimerText(TimeSpan timeSpan)
        {
            if (timeSpan.TotalDays > 1)
            {
                return string.Format(Translations.GetTranslations("SHORT_DAY_FORMAT"), Mathf.CeilToInt((float) timeSpan.TotalDays));
            }

            if (timeSpan.TotalHours > 1)
            {
                return string.Format(Translations.GetTranslations("SHORT_HOUR_FORMAT"), Mathf.CeilToInt((float) timeSpan.TotalHours));
            }

            if (timeSpan.TotalMinutes > 1)
            {
                return string.Format(Translations.GetTranslations("SHORT_MINUTES_FORMAT"), Mathf.CeilToInt((float) timeSpan.TotalMinutes));
            }

            if (timeSpan.TotalSeconds > 1)
            {
                return string.Format(Translations.GetTranslations("SHORT_SECONDS_FORMAT"), Mathf.CeilToInt((float) timeSpan.TotalSeconds));
            }
            else
            {
                // Formatting has a side effect: at one second or less, including negative spans,
                // the button becomes ready to grab and the returned text is empty.
                SetState(GiftButtonState.ReadyToGrab);
            }
            return string.Empty;
        }

        private void GrabFreeGift()
        {
            // Grants the difficulty-based number of flies, showing the amount and adding it to the
            // total score.
            int free = DifficultiesUtil.GetFreeGiftFlies();
            ScoreCounterComponent.Instance.ShowFlyCount(free);
            ScoreCounterComponent.Instance.TotalScore += free;

            // Counts the grab and schedules the next gift from the synced now. InitTimers then
            // resubscribes to the ticker and sets the state again.
            Preferences.FreeGiftNumber++;
            Preferences.NextGrabFreeGiftTime = TimeServerSyncComponet.ServerSyncDateTime + DifficultiesUtil.GetDelayBeforeFreeGift();
            NotificationManager.Instance.UpdateNotification(NotificationType.FreeGift, Preferences.NextGrabFreeGiftTime);
            InitTimers();
        }

        private void SetState(GiftButtonState state)
        {
            switch (state)
            {
                case GiftButtonState.TimeUnavaileble:

                    // Only this state clears the timer text; in WaitGift the ticker keeps it
                    // updated.
                    _timerText.text = string.Empty;
                    _imageAnimator.SetBool(AnimatorReadyToGrabKey, false);
                    break;
                case GiftButtonState.WaitGift:
                    _imageAnimator.SetBool(AnimatorReadyToGrabKey, false);
                    break;
                case GiftButtonState.ReadyToGrab:
                    _imageAnimator.SetBool(AnimatorReadyToGrabKey, true);
                    break;
                default:
                    // Any value outside the three handled states throws.
                    throw new ArgumentOutOfRangeException();
            }

            _state = state;
        }

        public void OnGiftButtonClick()
        {
            // Declared before the lambdas so they capture the variable itself. The Show call below
            // assigns it, and the back handler reads it only when invoked, so it then refers to
            // the opened dialog.
            DialogBaseComponent dialogBaseComponent = null;
            // Saved so the back button handler can be restored once the dialog closes.
            Action lastHardwareAction = SharedUiManager.Instance.OnHardWareBackClick;
            switch (_state)
            {
                case GiftButtonState.TimeUnavaileble:
                    SharedUiManager.Instance.HideSettingsButton();
                    // Both the back-button handler and the dialog's own callback hide the dialog,
                    // show the settings button and restore the saved handler. Whichever one closes
                    // the dialog leaves the shared UI as it was.
                    SharedUiManager.Instance.OnHardWareBackClick = () =>
                    {
                        StartCoroutine(dialogBaseComponent.HideAsync());
                        SharedUiManager.Instance.ShowSettingsButton();
                        SharedUiManager.Instance.OnHardWareBackClick = lastHardwareAction;
                    };
                    dialogBaseComponent = OffersManagerComponent.ShowNeedStableInternetConnectionComponent(component =>
                    {
                        StartCoroutine(component.HideAsync());
                        SharedUiManager.Instance.ShowSettingsButton();
                        SharedUiManager.Instance.OnHardWareBackClick = lastHardwareAction;
                    });
                    break;
                case GiftButtonState.WaitGift:
                    SharedUiManager.Instance.HideSettingsButton();
                    SharedUiManager.Instance.OnHardWareBackClick = () =>
                    {
                        StartCoroutine(dialogBaseComponent.HideAsync());
                        SharedUiManager.Instance.ShowSettingsButton();
                        SharedUiManager.Instance.OnHardWareBackClick = lastHardwareAction;
                    };
                    // Same pattern as the connection dialog, but for the waiting dialog.
                    dialogBaseComponent = OffersManagerComponent.ShowWaitFreeGiftDialogComponentr(component =>
                    {
                        StartCoroutine(component.HideAsync());
                        SharedUiManager.Instance.ShowSettingsButton();
                        SharedUiManager.Instance.OnHardWareBackClick = lastHardwareAction;
                    });
                    break;
                case GiftButtonState.ReadyToGrab:
                    // No dialog in this state; the gift is granted at once.
                    GrabFreeGift();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnDestroy()
        {
            // Unsubscribes so the ticker does not call into this destroyed component.
            TimeTicker.OnSecondsTick.RemoveListener(OnOneSecondClick);
        }
    }
}
