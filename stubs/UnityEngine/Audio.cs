// Stand-in for Unity's audio (UnityEngine.AudioClip, AudioSource); nothing is heard, what is played is remembered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        [NonSerialized]
        public List<AudioClip> played = new List<AudioClip>();
        [NonSerialized]
        private bool playing, paused;
        [NonSerialized]
        private float startedAt, pausedAt;

        public bool isPlaying
        {
            get
            {
                float now = paused ? pausedAt : Time.unscaledTime;
                return playing && !paused && clip != null && isActiveAndEnabled && (loop || now - startedAt < clip.length);
            }
        }

        public void Play()
        {
            // Unity logs a warning when a disabled source is played; this stub returns silently
            // and records nothing.
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null && isActiveAndEnabled)
            {
                played.Add(oneShot);
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (playing && !paused)
            {
                paused = true;
                pausedAt = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                startedAt += Time.unscaledTime - pausedAt;
                paused = false;
            }
        }
    }
}
