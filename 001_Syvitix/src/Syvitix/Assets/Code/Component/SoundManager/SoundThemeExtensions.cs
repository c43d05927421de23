/*
 * Loads and caches the AudioClip for each SoundTheme from Resources/Sound, using the name held by
 * its SoundThemeAttr. The synchronous GetAudioClip and the coroutine loaders share one static
 * dictionary, so a clip loaded by either is reused by both. LoadAudioClipListAsync walks every
 * enum value in turn to fill the cache ahead of time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

namespace Syvitix.Assets.Code.Component.SoundManager
{
    public static class SoundThemeExtensions
    {
        public static List<SoundTheme> GetSoundThemeList()
        {
            // Enum.GetValues yields every declared SoundTheme, ordered by their underlying values.
            Array eArray = Enum.GetValues(typeof(SoundTheme));
            List<SoundTheme> eList = eArray.Cast<SoundTheme>().ToList();
            return eList;
        }
        private static readonly Dictionary<SoundTheme, AudioClip> SoundThemeList = new Dictionary<SoundTheme, AudioClip>();

        public static IEnumerator GetAudioClipAsync(this SoundTheme soundTheme, AudioClip audioClip)
        {
            if (SoundThemeList.ContainsKey(soundTheme))
            {
                audioClip = SoundThemeList[soundTheme];
                yield break;
            }
            string soundName = ((SoundThemeAttr)soundTheme.GetAttr()).SoundName;
            var loadAsyncOperation =  Resources.LoadAsync<AudioClip>(string.Format("Sound/{0}", soundName));
            yield return loadAsyncOperation;
            audioClip = loadAsyncOperation.asset as AudioClip;
            // The theme may have been cached by the sync loader while this load was waiting.
            SoundThemeList[soundTheme] = audioClip;
        }

        public static IEnumerator LoadAudioClipListAsync()
        {
            var themeList = GetSoundThemeList();
            foreach (SoundTheme soundTheme in themeList)
            {
                AudioClip tempClip = new AudioClip();
                // Yielding the nested enumerator lets each load finish before the next theme
                // starts, so the clips load one at a time.
                yield return GetAudioClipAsync(soundTheme, tempClip);
            }
        }



        public static AudioClip GetAudioClip(this SoundTheme soundTheme)
        {
            if (SoundThemeList.ContainsKey(soundTheme))
            {
                return SoundThemeList[soundTheme];
            }
            string soundName = ((SoundThemeAttr)soundTheme.GetAttr()).SoundName;
            // A missing resource gives null, and that null is cached too, so the lookup is not
            // repeated.
            var audioClip = Resources.Load<AudioClip>(string.Format("Sound/{0}", soundName));
            SoundThemeList.Add(soundTheme, audioClip);
            return audioClip;
        }


    }
}
