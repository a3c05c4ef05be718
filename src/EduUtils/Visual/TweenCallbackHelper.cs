using DG.Tweening;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>Grows its object from nothing to its own scale each time it is shown, then raises TweenEventTarget.</summary>
    public class TweenCallbackHelper : MonoBehaviour
    {
        public delegate void TweenEventTargetDelegate(TweenCallbackHelper target);

        /// <summary>Raised when the grow tween has ended.</summary>
        public event TweenEventTargetDelegate TweenEventTarget;

        public float growTime = 0.3f;

        private Vector3 fullScale;

        void Awake()
        {
            fullScale = transform.localScale;
        }

        void OnEnable()
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(fullScale, growTime).OnComplete(grown);
        }

        void grown()
        {
            if (TweenEventTarget != null)
            {
                TweenEventTarget(this);
            }
        }
    }
}
