// Sound output (written anew from its callers, not the original): one background source and one source
// per sound effect, all on Main's object, with the volumes and the vibration setting.
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class UnitySound
    {
        /// <summary>
        /// Created on first access through instance from any of the static methods. The null check
        /// has no lock, so calls are expected on Unity's main thread, where AddComponent must run
        /// anyway.
        /// </summary>
        private static UnitySound _instance;
        /// <summary>
        /// Static and false by default, so Vibrate does nothing until a caller sets it true.
        /// </summary>
        public static bool isVibrate;

        /// <summary>
        /// New effect sources and the background source copy these values when they are made. Later
        /// changes reach existing sources only through SetSoundVal and SetBKSoundVal.
        /// </summary>
        public float EfVolume = 1f;
        public float BkVolume = 1f;
        private AudioSource _bk;
        private readonly List<AudioSource> _effects = new List<AudioSource>();

        public static UnitySound instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UnitySound();
                }
                return _instance;
            }
        }

        private AudioSource Bk
        {
            get
            {
                if (_bk == null)
                {
                    // Added to Main.instance's GameObject on first use, so Main.instance must
                    // exist by then. The source takes BkVolume as it stands at that moment.
                    _bk = Main.instance.gameObject.AddComponent<AudioSource>();
                    _bk.playOnAwake = false;
                    _bk.volume = BkVolume;
                }
                return _bk;
            }
        }

        public static AudioSource NewEffectSource()
        {
            AudioSource source = Main.instance.gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.volume = instance.EfVolume;
            instance._effects.Add(source);
            return source;
        }

        public static void PlayBkSound(AudioClip clip, bool loop)
        {
            AudioSource bk = instance.Bk;
            // If the same clip is already playing, nothing changes: its position and its old loop
            // setting stay. A different clip, or a source that is not playing (stopped or paused),
            // gets this clip and loop, and Play is called.
            if (bk.clip != clip || !bk.isPlaying)
            {
                bk.clip = clip;
                bk.loop = loop;
                bk.Play();
            }
        }

        public static AudioSource GetBKAudioSource()
        {
            return instance.Bk;
        }

        public static bool BkSoundIsPlay()
        {
            // This and the other background helpers create the background source on their first
            // call, even when it is only queried or stopped.
            return instance.Bk.isPlaying;
        }

        public static void AudioStopBkSound()
        {
            instance.Bk.Stop();
        }

        public static void AudioPauseBkSound()
        {
            instance.Bk.Pause();
        }

        /// <summary>
        /// Plays the background clip again from where it stands.
        /// </summary>
        public static void AudioPlaytLoadPageSound(bool loop)
        {
            AudioSource bk = instance.Bk;
            if (bk.clip != null)
            {
                bk.loop = loop;
                bk.Play();
            }
        }

        public static void SetSoundVal(float val)
        {
            instance.EfVolume = val;
            // Effect sources destroyed elsewhere compare equal to null under Unity's overloaded
            // ==, so they are dropped before the loop sets the new volume. The background source
            // is left alone here.
            instance._effects.RemoveAll(s => s == null);
            foreach (AudioSource s in instance._effects)
            {
                s.volume = val;
            }
        }

        public static void SetBKSoundVal(float val)
        {
            // Reading Bk creates the background source if it does not exist yet, so the new volume
            // applies either way.
            instance.BkVolume = val;
            instance.Bk.volume = val;
        }

        public static void Vibrate()
        {
            if (isVibrate)
            {
                Handheld.Vibrate();
            }
        }
    }
}
