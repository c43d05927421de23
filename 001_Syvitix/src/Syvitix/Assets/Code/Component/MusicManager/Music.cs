/*
 * Plays looping background music through one shared AudioSource, fading each new theme in from
 * silence. Start registers the instance that the static Play and SetVolume forward to, so neither
 * may run before it, then applies the saved music volume and starts the main theme. A theme
 * becomes a clip by reading the name on its MusicThemeAttr and loading it from the Music resources
 * folder.
 */
using System.Collections;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MusicManager
{
    [RequireComponent(typeof(AudioSource))]
    public class Music : MonoBehaviour
    {
        /// <summary>
        /// Set in Start; both static methods dereference it, so they need Start to have run first.
        /// </summary>
        private static Music _instance;
        private AudioSource _audioSource;
        /// <summary>
        /// Target volume the fade climbs to; SetVolume updates it, and a running fade rereads it
        /// every frame.
        /// </summary>
        private float _volume;

        private void Start()
        {
            _instance = this;
            _audioSource = GetComponent<AudioSource>();

            SetVolume(Preferences.MusicVolume);
            Play(MusicTheme.Main, .3f);
        }


        public static void Play(MusicTheme musicTheme, float fadeIn)
        {
            _instance.PlayLocal(musicTheme, fadeIn);
        }

        public static void SetVolume(float volume)
        {
            _instance._volume = volume;
            _instance._audioSource.volume = volume;
        }

        #region Instance Members

        private void PlayLocal(MusicTheme musicTheme, float fadeIn)
        {
            StartCoroutine(PlayWithFadeIn(musicTheme, fadeIn));
        }

        #endregion

        #region private Members

        private IEnumerator PlayWithFadeIn(MusicTheme musicTheme, float fadeIn)
        {
            // Starts silent, then raises the volume each frame until it reaches the stored target
            // after fadeIn seconds.
            _audioSource.volume = 0;
            _audioSource.clip = musicTheme.GetAudioClip();
            _audioSource.loop = true;
            _audioSource.Play();

            double t = 0;
            // Each second adds _volume/fadeIn, so with _volume 0.8 and fadeIn 0.3 at 60 fps each
            // frame adds about 0.044 and the fade ends in about 18 frames; with _volume 0 the loop
            // never runs.
            while (t < _volume)
            {
                t += Time.deltaTime * _volume / fadeIn;
                _audioSource.volume = Mathf.Clamp((float) t, 0, _volume);
                yield return new WaitForEndOfFrame();
            }
        }

        #endregion
    }

    public class MusicThemeAttr : EnumAttr
    {
        public string SoundName { get; private set; }

        public MusicThemeAttr(string soundName)
        {
            SoundName = soundName;
        }
    }

    public static class MusicThemeExtensions
    {
        public static AudioClip GetAudioClip(this MusicTheme musicTheme)
        {
            var soundName = ((MusicThemeAttr) musicTheme.GetAttr()).SoundName;
            var profile = Resources.Load<AudioClip>(string.Format("Music/{0}", soundName));

            return profile;
        }
    }
}
