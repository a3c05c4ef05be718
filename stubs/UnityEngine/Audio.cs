// Stand-in for the Unity engine: AudioClip and AudioSource (a play logs the clip and lasts its length).
namespace UnityEngine
{
    /// <summary>A named sound with a length; no samples.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        AudioClip()
        {
        }

        /// <summary>length = lengthSamples / frequency.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                length = frequency > 0 ? (float)lengthSamples / frequency : 0f,
            };
        }
    }

    /// <summary>Play() logs "sound: NAME" (a disabled source warns instead, as in Unity); isPlaying holds for the clip's length of game time (or until Stop when looping).</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;
        [SerializeField]
        bool m_Loop;
        [SerializeField]
        float m_Volume = 1f;
        [SerializeField]
        float m_Pitch = 1f;
        [SerializeField]
        bool m_Mute;

        bool m_Playing;
        double m_End;
        double m_OneShotEnd = double.NegativeInfinity;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public float pitch
        {
            get => m_Pitch;
            set => m_Pitch = value;
        }

        public bool mute
        {
            get => m_Mute;
            set => m_Mute = value;
        }

        public bool isPlaying
        {
            get
            {
                if (m_GameObject == null || !m_GameObject.IsLive || !enabled)
                {
                    return false;
                }
                bool main = m_Playing && m_Clip != null && (m_Loop || Engine.Now < m_End - 1e-6);
                return main || Engine.Now < m_OneShotEnd - 1e-6;
            }
        }

        bool CanPlay()
        {
            if (enabled && m_GameObject.IsLive)
            {
                return true;
            }
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (m_Clip == null || !CanPlay())
            {
                return;
            }
            Engine.Write("sound: " + m_Clip.name);
            m_Playing = true;
            m_End = Engine.Now + m_Clip.length;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay())
            {
                return;
            }
            Engine.Write("sound: " + clip.name);
            double end = Engine.Now + clip.length;
            if (end > m_OneShotEnd)
            {
                m_OneShotEnd = end;
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = double.NegativeInfinity;
        }
    }
}
