/*
 * Plays one-shot effects through a single static instance. Each PlaySound adds a fresh AudioSource
 * to this object at the current volume, plays the clip, and removes that source once the clip's
 * length has passed. The static calls need Start to have run first, since Start sets the instance
 * and loads the saved volume.
 */
using Syvitix.Assets.Code.Util.PreferencesUtil;
using System.Collections;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.SoundManager
{
    /// <summary>
    /// Обучает логику класса со звуком
    /// </summary>
    public class Sound : MonoBehaviour
    {

        #region fields

        private static Sound _instance;

        private float _volume;
        #endregion

        #region unity func

        private void Start()
        {
            _instance = this;
            SetVolume(Preferences.EffectsVolume);
        }

        #endregion


        public static void SetVolume(float value)
        {
            _instance._volume = value;
        }

        public static void PlaySound(SoundTheme soundTheme)
        {
            _instance.PlaySoundLocal(soundTheme);
        }

        private void PlaySoundLocal(SoundTheme soundTheme)
        {
            var audioSource = gameObject.AddComponent<AudioSource>();
            // Volume is read only when the source is created, so SetVolume affects later sounds
            // and not ones already playing.
            audioSource.volume = _volume;
            audioSource.clip = soundTheme.GetAudioClip();
            audioSource.loop = false;
            audioSource.Play();
            StartCoroutine(DestroyAudioSource(audioSource, audioSource.clip.length));
        }

        private IEnumerator DestroyAudioSource(AudioSource audioSource, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            Destroy(audioSource);
        }
    }
}
