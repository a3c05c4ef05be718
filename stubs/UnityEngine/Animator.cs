// Stand-in for the Unity engine: Animator (records the state that was played; no animation).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;

        public AnimationClip clip => m_Clip;
    }

    /// <summary>Play(state) records the state; the current clip is named after it. The scene sets defaultState.
    /// A disabled animator plays no clip.</summary>
    public class Animator : Behaviour
    {
        [SerializeField]
        string m_DefaultState = "";

        string m_State;
        readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();

        /// <summary>The state before any Play (host API).</summary>
        public string defaultState
        {
            get => m_DefaultState;
            set => m_DefaultState = value ?? "";
        }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (!enabled)
            {
                return new AnimatorClipInfo[0];
            }
            string state = m_State ?? m_DefaultState;
            if (!m_Clips.TryGetValue(state, out AnimationClip clip))
            {
                clip = new AnimationClip { name = state };
                m_Clips[state] = clip;
            }
            return new[] { new AnimatorClipInfo { m_Clip = clip } };
        }
    }
}
