// Stand-in for the Unity engine (UnityEngine): Camera, orthographic at one unit a pixel on the 1280x720 Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in UnityHost.ActiveComponents<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        // The camera's position is the screen centre; z is kept.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(position.x - c.x + Screen.width / 2f, position.y - c.y + Screen.height / 2f, position.z);
        }
    }
}
