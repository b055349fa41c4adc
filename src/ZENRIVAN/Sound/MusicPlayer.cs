/*
 * Plays looping music through one AudioSource per clip, created on demand under this object and
 * routed to musicGroup, and switches between clips with DOTween fades. SetSong and SetRandomSong
 * pick a clip, set its pitch and hand off to PlaySong. PlaySong fades out or pauses every other
 * active source via CleanupOldTweensAndSources and fades the new one in, optionally after a radio
 * sound. AddOverlayStatic layers a static clip over the current song and lowers the song's volume
 * and pitch. activeTweens and activeSources are shared across calls, so each transition first
 * kills every tracked tween, including pending delayed starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

namespace ZENRIVAN.Sound
{
    public class MusicPlayer : GameObjectSingleton<MusicPlayer>
    {
        [SerializeField] private AudioMixerGroup musicGroup;
        [SerializeField] private AudioClip       radioSound;
        [SerializeField] private AudioClip       staticSound;
        [Header("Static settings")]
        [SerializeField] private float staticFadeTime              = 3f;
        [SerializeField] private float targetStaticVolume          = 0.9f;
        [SerializeField] private float targetMusicVolumeWithStatic = 0.7f;
        [SerializeField] private float targetMusicPitchWithStatic  = 0.95f;
        private const float fadeTime = 0.5f;

        private List<Tween>                     activeTweens  = new List<Tween>();
        private List<AudioSource>               activeSources = new List<AudioSource>();
        private Dictionary<AudioClip, Tween>    pitchTweens   = new Dictionary<AudioClip, Tween>();
        /// <summary>
        /// Maps each clip to its single source, so replaying a clip reuses the source and resumes
        /// from its current time.
        /// </summary>
        private Dictionary<AudioClip, AudioSource> dictionary = new Dictionary<AudioClip, AudioSource>();

        /// <summary>
        /// Read only when a fade starts; changing it does not alter sources that are already
        /// playing.
        /// </summary>
        private float globalVolume = 1;
        public  float GlobalVolume
        {
            get => globalVolume;
            set => globalVolume = value;
        }

        public AudioClip CurrentSong { get; set; } = null;

        private AudioSource GetAudioSourceFor(AudioClip clip)
        {
            AudioSource source = null;
            if(clip == null)
                return null;
            if (dictionary.ContainsKey(clip))
                return dictionary[clip];
            GameObject obj = new GameObject($"Music Source ({clip.name})");
            obj.transform.parent = transform;
            source = obj.AddComponent<AudioSource>();
            // Starts silent so the first fade-in begins from zero. Sources are never removed from
            // the dictionary.
            source.volume = 0;
            source.clip   = clip;
            source.loop   = true;
            source.outputAudioMixerGroup = musicGroup;
            dictionary.Add(clip, source);
            return source;
        }

        public void SetRandomSong(List<AudioClip> songs, float pitch, bool radioTransition, bool forceNewStart = false)
        {
            // Random.Range with ints excludes the upper bound; an empty list makes the index
            // lookup throw.
            AudioClip song = songs[UnityEngine.Random.Range(0, songs.Count)];
            SetSong(song, pitch, radioTransition, forceNewStart);
        }
        
        public void SetSong(AudioClip song, float pitch, bool radioTransition, bool forceNewStart = false)
        {
            // Requesting the current song again changes nothing, not even its pitch.
            if(CurrentSong != null && CurrentSong == song)
                return;
            CurrentSong = song;
            var source = GetAudioSourceFor(CurrentSong);
            if(forceNewStart)
                source.time = 0;
            
            SetPitch(CurrentSong,pitch, .25f);

            PlaySong(source, radioTransition);
        }

        private void PlaySong(AudioSource nextSource, bool radioTransition)
        {
            // Captured so the delayed radio fade-in uses the volume at call time.
            float cachedGlobalVolume = globalVolume;
            // The new source is excluded so it is not faded out while fading in.
            CleanupOldTweensAndSources(radioTransition, new List<AudioSource> {nextSource});
            
            if (radioTransition)
            {
                // After 0.1 s the radio sound plays, and 2 s later the song starts and fades in
                // over 1.2 s. The first delay follows scaled time; the second ignores time scale.
                activeTweens.Add(DOVirtual.DelayedCall(.1f, () =>
                {
                    PlayRadioSound();
                    activeTweens.Add(DOVirtual.DelayedCall(2f, () =>
                    {
                        nextSource.Play();
                    
                        activeTweens.Add(TweenVolume(nextSource, cachedGlobalVolume, 1.2f));
                        // In the radio case the source joins activeSources only when it actually
                        // starts.
                        activeSources.Add(nextSource);
                    }, true));
                }, false));
            }
            else
            {
                nextSource.Play();
                activeTweens.Add(TweenVolume(nextSource, cachedGlobalVolume, fadeTime));
                activeSources.Add(nextSource);
            }
            
        }

        public void AddOverlayStatic(bool instant)
        {
            float time = instant ? 0 : staticFadeTime;
            var   musicSource  = GetAudioSourceFor(CurrentSong);
            var   staticSource = GetAudioSourceFor(staticSound);
            // The song and static sources are both excluded, so only other sources fade out.
            CleanupOldTweensAndSources(false, new List<AudioSource>() {musicSource, staticSource});

            activeSources.Add(staticSource);
            staticSource.Play();
            
            // Example: with globalVolume 1 and default settings, the song fades to 0.7 volume and
            // 0.95 pitch while static rises to 0.9, over 3 s, or immediately when instant.
            activeTweens.Add(TweenVolume(musicSource, globalVolume * targetMusicVolumeWithStatic, time));
            activeTweens.Add(TweenVolume(staticSource, globalVolume * targetStaticVolume, time));
            SetPitch(CurrentSong, targetMusicPitchWithStatic, time);
        }

        private void PlayRadioSound()
        {
            var source = GetAudioSourceFor(radioSound);
            // This source stays non-looping and restarts from zero for each transition.
            source.loop   = false;
            source.time   = 0;
            source.volume = globalVolume;
            source.pitch = UnityEngine.Random.Range(0.92f, 1.08f);
            source.Play();
        }

        private void CleanupOldTweensAndSources(bool instant = false, List<AudioSource> sourcesToIgnore = null)
        {
            // Killing every tracked tween also cancels pending delayed starts from an earlier
            // radio transition.
            foreach (Tween tween in activeTweens)
            {
                tween?.Kill();
            }
            
            foreach (var source in activeSources)
            {
                if (sourcesToIgnore != null && sourcesToIgnore.Contains(source))
                    continue;
                
                if (instant)
                {
                    source.volume = 0;
                    source.Pause();
                }
                else
                {
                    // The fade-outs added here are killed by the next cleanup, which can leave a
                    // source at partial volume but still active.
                    activeTweens.Add(TweenVolume(source, 0f, fadeTime, () =>
                    {
                        source.Pause();
                        activeSources.Remove(source);
                    }));
                }
            }

            // Instant mode removes every non-excluded source in one pass after the loop, rather
            // than while enumerating.
            if (instant)
                activeSources.RemoveAll(s => sourcesToIgnore == null || !sourcesToIgnore.Contains(s));
        }

        public static Tween TweenVolume(AudioSource source, float target, float duration, Action callback = null)
        {
            var tween = DOTween.To(() => source.volume, (x) => source.volume = x, target, duration).SetEase(Ease.Linear);
            tween.OnComplete(() => { callback?.Invoke(); });
            // Updates independently of Time.timeScale, so fades also run while the game is paused.
            tween.SetUpdate(true);
            return tween;
        }
        
        /// <summary>
        /// Kills the clip's previous pitch tween first so two pitch fades never run on the same
        /// source.
        /// </summary>
        public void SetPitch(AudioClip clip, float pitch, float _fadeTime = 0.25f)
        {
            bool contains = pitchTweens.ContainsKey(clip);
            if (contains)
            {
                Tween tween = pitchTweens[clip];
                tween?.Kill();
            }

            var tweener = GetAudioSourceFor(clip).DOPitch(pitch, _fadeTime).SetEase(Ease.Linear);
            if (contains)
                pitchTweens[clip] = tweener;
            else
                pitchTweens.Add(clip, tweener);
        }
    }
}
