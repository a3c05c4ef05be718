using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>The scene's camera helper: the camera to map the pointer with, and the pointer's screen position.</summary>
    public class EDUCam : MonoBehaviour
    {
        private static EDUCam instance;

        /// <summary>The scene's EDUCam; when the scene has none it is added to the main camera.</summary>
        public static EDUCam Instance
        {
            get
            {
                if (instance == null)
                {
                    Camera.main.gameObject.AddComponent<EDUCam>();
                }
                return instance;
            }
        }

        public Camera attachedCamera;

        /// <summary>The pointer in screen coordinates, for attachedCamera.ScreenToWorldPoint.</summary>
        public Vector3 mousePosition
        {
            get { return Input.mousePosition; }
        }

        void Awake()
        {
            instance = this;
            if (attachedCamera == null)
            {
                attachedCamera = GetComponent<Camera>();
            }
            if (attachedCamera == null)
            {
                attachedCamera = Camera.main;
            }
        }
    }
}
