using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>Plays the scene's sounds: one AudioSource per added clip, grouped under a child object per channel.</summary>
    public class SoundManager
    {
        static SoundManager instance;

        readonly GameObject root;
        readonly Dictionary<string, GameObject> channels = new Dictionary<string, GameObject>();

        SoundManager()
        {
            root = new GameObject("SoundManager");
        }

        /// <summary>Drops the previous scene's manager and makes a fresh one for this scene.</summary>
        public static void reset()
        {
            if (instance != null && instance.root != null)
            {
                Object.Destroy(instance.root);
            }
            instance = new SoundManager();
        }

        /// <summary>The current manager, made on first use (or when its objects went with an old scene).</summary>
        public static SoundManager getInstance()
        {
            if (instance == null || instance.root == null)
            {
                instance = new SoundManager();
            }
            return instance;
        }

        /// <summary>Registers a clip on a channel ("SFX" or "VOICE") and returns the handle to play it by.</summary>
        public SoundClip addSound(AudioClip clip, string channel)
        {
            GameObject holder;
            if (!channels.TryGetValue(channel, out holder))
            {
                holder = new GameObject(channel);
                holder.transform.parent = root.transform;
                channels[channel] = holder;
            }
            AudioSource source = holder.AddComponent<AudioSource>();
            source.clip = clip;
            return new SoundClip(clip, channel, new AudibleSound(source));
        }

        /// <summary>Plays the clip from its start and returns the sound, which can be asked, replayed or stopped.</summary>
        public AudibleSound Play(SoundClip clip)
        {
            clip.sound.Play();
            return clip.sound;
        }
    }

    /// <summary>A clip registered with the SoundManager on a channel.</summary>
    public class SoundClip
    {
        public readonly AudioClip clip;
        public readonly string channel;
        internal readonly AudibleSound sound;

        internal SoundClip(AudioClip clip, string channel, AudibleSound sound)
        {
            this.clip = clip;
            this.channel = channel;
            this.sound = sound;
        }
    }

    /// <summary>A playable sound: the AudioSource that plays one SoundClip.</summary>
    public class AudibleSound
    {
        readonly AudioSource source;

        internal AudibleSound(AudioSource source)
        {
            this.source = source;
        }

        public bool isPlaying
        {
            get { return source != null && source.isPlaying; }
        }

        /// <summary>The clip's length in seconds.</summary>
        public float Length
        {
            get { return source.clip.length; }
        }

        /// <summary>Plays the sound again from its start.</summary>
        public void Play()
        {
            source.Play();
        }

        public void Stop()
        {
            source.Stop();
        }
    }
}
