using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>Shows the lives left: each direct child is one life icon, shown while the life remains.</summary>
    public class LifeHUD : MonoBehaviour
    {
        /// <summary>Hides the last life still shown and returns how many are left (0 stays 0).</summary>
        public int decreaseLifes()
        {
            int left = 0;
            GameObject last = null;
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    left++;
                    last = child.gameObject;
                }
            }
            if (last == null)
            {
                return 0;
            }
            last.SetActive(false);
            return left - 1;
        }
    }
}
