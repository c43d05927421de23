/*
 * A persistent MonoBehaviour singleton that passes notification requests on to its providers;
 * Awake registers one AndroidNotificationProvider and starts it. Update and remove calls are
 * forwarded to all providers. Focus changes become pause or unpause calls, so providers schedule
 * native notifications when the app loses focus and cancel them when it returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Syvitix {
    public class NotificationManager : MonoBehaviour, INotificationManager {

        #region Fields

        private List<INotificationProvider> _providers;

        private static NotificationManager _instance;

        #endregion

        #region Properties

        public static INotificationManager Instance { get { return _instance; } }

        #endregion

        #region Unity

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);

            _providers = new List<INotificationProvider>();

            // Instance stays null until this line runs, and each later Awake replaces it. The
            // Preferences completion setters that call Instance depend on this.
            _instance = this;

            _providers.Add(new AndroidNotificationProvider());

            Init();
        }
        
        #endregion

        #region INotificationStore

        private void Init()
        {
            foreach(var provider in _providers)
            {
                provider.OnStart();
            }
        }

        /// <summary>
        /// Past times are dropped; DateTime.MaxValue, the stored default meaning nothing is pending,
        /// removes the type's notifications.
        /// </summary>
        public void UpdateNotification(NotificationType notificationType, DateTime dateTime)
        {
            // A time one minute in the past returns without reaching the providers and without
            // removing the type's existing schedule.
            if (dateTime == DateTime.MaxValue) RemoveNotification(notificationType);
            if (dateTime < DateTime.Now || dateTime == DateTime.MaxValue) return;

            foreach (var provider in _providers)
            {
                provider.UpdateNotification(notificationType, dateTime);
            }
        }

        public void RemoveNotification(NotificationType notificationType)
        {
            foreach (var provider in _providers)
            {
                provider.RemoveNotification(notificationType);
            }
        }

        void OnApplicationFocus(bool hasFocus)
        {
            var isPaused = !hasFocus;

            NotifyPause(ref isPaused);
        }

        private void NotifyPause(ref bool isPaused)
        {
            foreach (var provider in _providers)
            {
                if (isPaused)
                {
                    provider.OnPause();
                }
                else
                {
                    provider.OnUnpause();
                }
            }

        }

        #endregion
    }
}
