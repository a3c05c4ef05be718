// Stand-in for the Unity engine: Animator (records the state that was played; no animation).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;

        public AnimationClip clip => m_Clip;
        public float weight => 1f;
    }

    /// <summary>Play(state) records the state; the current clip is named after it. The scene sets defaultState.</summary>
    public class Animator : Behaviour
    {
        [SerializeField]
        string m_DefaultState = "";
        [SerializeField]
        float m_Speed = 1f;

        string m_State;
        readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        /// <summary>The state before any Play (host API).</summary>
        public string defaultState
        {
            get => m_DefaultState;
            set => m_DefaultState = value ?? "";
        }

        /// <summary>The current state's name.</summary>
        public string currentState => m_State ?? m_DefaultState;

        public float speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            string state = currentState;
            if (!m_Clips.TryGetValue(state, out AnimationClip clip))
            {
                clip = new AnimationClip { name = state };
                m_Clips[state] = clip;
            }
            return new[] { new AnimatorClipInfo { m_Clip = clip } };
        }

        public void SetTrigger(string name) => m_Parameters[name] = true;
        public void ResetTrigger(string name) => m_Parameters.Remove(name);
        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public bool GetBool(string name) => m_Parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => m_Parameters[name] = value;
        public float GetFloat(string name) => m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => m_Parameters[name] = value;
        public int GetInteger(string name) => m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
    }
}
