using System.Collections;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>Base of particle effects that report when they have finished playing.</summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

        public event ParticlySystemDoneDelegate ParticleSystemDone;

        /// <summary>Tells the listeners that this effect is done.</summary>
        protected void raiseParticleSystemDone()
        {
            if (ParticleSystemDone != null)
            {
                ParticleSystemDone(this);
            }
        }
    }

    /// <summary>A one-shot effect: after duration seconds of game time it raises ParticleSystemDone and destroys its GameObject.</summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        /// <summary>How long the effect plays, in seconds; set in the scene.</summary>
        public float duration = 1f;

        void Start()
        {
            StartCoroutine(finish());
        }

        IEnumerator finish()
        {
            yield return new WaitForSeconds(duration);
            raiseParticleSystemDone();
            Destroy(gameObject);
        }
    }
}
