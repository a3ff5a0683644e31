// Stand-in for Unity's Camera (nothing is rendered): it can be enabled or disabled; Camera.main is the
// first enabled camera on an active object tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Null when there is none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }
}
