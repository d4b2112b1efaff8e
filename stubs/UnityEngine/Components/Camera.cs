// Stand-in for Unity's Camera: field of view, Camera.main and a pinhole projection over the Screen size; it draws nothing.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        const float NearClip = 0.3f;
        float m_FieldOfView = 60f;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Half the view's height and width at one unit in front of the camera.
        float HalfHeight { get { return Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float HalfWidth { get { return HalfHeight * Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            return new Vector3(0.5f + 0.5f * p.x / (z * HalfWidth), 0.5f + 0.5f * p.y / (z * HalfHeight), p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 local = new Vector3((pos.x / Screen.width * 2f - 1f) * HalfWidth, (pos.y / Screen.height * 2f - 1f) * HalfHeight, 1f);
            Vector3 dir = transform.rotation * local;
            return new Ray(transform.position + dir * NearClip, dir);
        }
    }
}
