// Stand-in for Unity Standard Assets' CrossPlatformInputManager: reads the engine stand-in's input.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return UnityEngine.Input.GetAxis(name);
        }
    }
}
