/*
 * Shows a countdown as two-digit hours, minutes and seconds in three text fields, or a dash in
 * each when inactive. SetTimerTime stores the remaining span and activates the display. Each
 * second tick from TimeTicker then subtracts the span it carries until zero is reached. The
 * listener is added in Start and removed in OnDestroy, so ticks reach only a live component.
 */
using System;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyHomeScene.StickyTimerLeft {
    public class StickyTimerLeftComponent : MonoBehaviour {
        public Text TextH;
        public Text TextM;
        public Text TextS;
        public bool IsActive { get; private set; }
        /// <summary>
        /// Remaining time. Each tick reduces it, and it is clamped so it never goes below zero.
        /// </summary>
        private TimeSpan _timerTime;
        private const string UnActiveTime = "-";

        private void Start() {
            TimeTicker.OnSecondsTick.AddListener(OnTimerTick);
        }

        private void OnDestroy() {
            TimeTicker.OnSecondsTick.RemoveListener(OnTimerTick);
        }

        public void SetTimerTime(TimeSpan timeSpan) {
            _timerTime = timeSpan;
            IsActive = true;
            // Refreshes the text at once rather than on the next tick, which could be up to a
            // second later.
            UpdateTimerText();
        }

        public void SetUnactive() {
            IsActive = false;
            UpdateTimerText();
        }

        /// <summary>
        /// The argument is the amount to subtract: 00:00:05 with a one-second tick becomes
        /// 00:00:04. Once the value reaches zero, later ticks return early and the text stays at
        /// 00:00:00.
        /// </summary>
        private void OnTimerTick(TimeSpan timeLeft) {
            if (!IsActive) {
                return;
            }

            if (_timerTime <= TimeSpan.Zero) {
                return;
            }
            _timerTime -= timeLeft;
            if (_timerTime < TimeSpan.Zero) {
                _timerTime = TimeSpan.Zero;
            }
            UpdateTimerText();
        }

        private void UpdateTimerText() {
            if (IsActive) {
                // Spans of eleven or more whole days show 00:00:00 instead of a capped hour value.
                if (_timerTime.Days > 10) {
                    TextH.text = 0.ToString("D2");
                    TextM.text = 0.ToString("D2");
                    TextS.text = 0.ToString("D2");
                    return;
                }
                // Hours come from TotalHours, so days fold in: 1 day 2 h gives 26, and 5 days (120
                // h) is capped at 99. Minutes and seconds are 0–59 components, so their clamps
                // never change them.
                var hTime = Mathf.Clamp(Mathf.FloorToInt((float) _timerTime.TotalHours), 0, 99);
                var mTime = Mathf.Clamp(_timerTime.Minutes, 0, 99);
                var sTime = Mathf.Clamp(_timerTime.Seconds, 0, 99);
                TextH.text = hTime.ToString("D2");
                TextM.text = mTime.ToString("D2");
                TextS.text = sTime.ToString("D2");
            } else {
                TextH.text = UnActiveTime;
                TextM.text = UnActiveTime;
                TextS.text = UnActiveTime;
            }
        }
    }
}
