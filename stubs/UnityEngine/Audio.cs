// Stand-in for the Unity engine: AudioClip and AudioSource (a play logs the clip and lasts its length).
namespace UnityEngine
{
    /// <summary>A named sound with a length; no samples.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        AudioClip()
        {
        }

        /// <summary>length = lengthSamples / frequency.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                length = frequency > 0 ? (float)lengthSamples / frequency : 0f,
            };
        }
    }

    /// <summary>Play() logs "sound: NAME" (a disabled source warns instead, as in Unity); isPlaying holds for the clip's length of game time.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;

        bool m_Playing;
        double m_End;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public bool isPlaying
        {
            get
            {
                if (m_GameObject == null || !m_GameObject.IsLive || !enabled)
                {
                    return false;
                }
                return m_Playing && m_Clip != null && Engine.Now < m_End - 1e-6;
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

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
