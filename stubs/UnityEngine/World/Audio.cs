// Stand-in for Unity's AudioSource, AudioClip and AudioListener (no sound is made): a source keeps its
// settings and whether it is playing or paused; PlayOneShot calls are kept in a list for the host. A playing
// source stays playing until stopped (clips have no length here). A source with playOnAwake and a clip starts
// playing whenever it becomes active and enabled; disabling it stops it. PlayClipAtPoint plays from a new
// object that stays until its scene is unloaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        /// <summary>As Unity's AudioClip.Create; only the name is used.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
    }

    public static class AudioListener
    {
        /// <summary>Global pause flag; it does not change the sources' own state.</summary>
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>One PlayOneShot call as the host sees it.</summary>
        public struct HostOneShot
        {
            public AudioClip Clip;
        }

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;

        private float m_Volume = 1f;

        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Paused;

        /// <summary>Host side: every PlayOneShot call, in order.</summary>
        [NonSerialized] public readonly List<HostOneShot> HostOneShots = new List<HostOneShot>();

        /// <summary>Kept within 0..1, as Unity.</summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Math.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        /// <summary>Plays clip from the start; nothing happens without a clip or on an inactive source.</summary>
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (m_Playing)
            {
                m_Playing = false;
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Playing = true;
                m_Paused = false;
            }
        }

        /// <summary>Recorded while the source is active and enabled (Unity ignores it otherwise).</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            HostOneShot shot;
            shot.Clip = clip;
            HostOneShots.Add(shot);
        }

        /// <summary>As Unity's: plays clip from a new source at position. Clips have no length here, so
        /// that source's object stays until its scene is unloaded.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
        }

        internal override void OnHostEnabledChanged()
        {
            if (isActiveAndEnabled)
            {
                if (playOnAwake)
                {
                    Play();
                }
            }
            else
            {
                Stop();
            }
        }
    }
}
