// Stand-in for UnityEngine.Camera: no drawing, only a perspective projection from its transform.
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float fieldOfView = 60f, nearClipPlane = 0.3f;
        public int cullingMask = -1;
        float? aspectSet;
        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * TanHalf;
            return new Vector3(0.5f + 0.5f * p.x / (h * aspect), 0.5f + 0.5f * p.y / h, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position) {
            Vector3 d = new Vector3((position.x / Screen.width * 2f - 1f) * TanHalf * aspect, (position.y / Screen.height * 2f - 1f) * TanHalf, 1f);
            return new Ray(transform.position + transform.rotation * (d * nearClipPlane), (transform.rotation * d).normalized);
        }
    }
}
