using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>A progress bar: its x scale follows precentage, from 0 (empty) to 100 (the scale it has in the scene).</summary>
    public class ScalingBar : MonoBehaviour
    {
        [SerializeField]
        private float _precentage;
        private float fullScaleX = float.NaN;

        public float precentage
        {
            get { return _precentage; }
            set
            {
                _precentage = value;
                render();
            }
        }

        /// <summary>value as a percentage of max.</summary>
        public static float calculatePrecentage(int value, int max)
        {
            return max <= 0 ? 100f : value * 100f / max;
        }

        void Awake()
        {
            render();
        }

        void render()
        {
            Vector3 scale = transform.localScale;
            if (float.IsNaN(fullScaleX))
            {
                fullScaleX = scale.x;
            }
            scale.x = fullScaleX * Mathf.Clamp01(_precentage / 100f);
            transform.localScale = scale;
        }
    }
}
