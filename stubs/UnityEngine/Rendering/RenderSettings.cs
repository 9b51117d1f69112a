// Stand-ins for UnityEngine.RenderSettings, ReflectionProbe, GUIText and Gizmos: settings kept, nothing drawn.
namespace UnityEngine {
    public static class RenderSettings {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity, fogStartDistance, fogEndDistance;
        public static Material skybox;
    }

    public class ReflectionProbe : Behaviour { }

    public class GUIText : Behaviour {
        public string text;
    }

    // Editor drawing: does nothing here.
    public static class Gizmos {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
