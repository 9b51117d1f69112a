// Stand-ins for UnityEngine.UI.Text, UnityEngine.Video.VideoPlayer and the UnityEngine.VR namespace: state only, nothing shown.
namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Video {
    public enum VideoAspectRatio { FitInside }
    public class VideoPlayer : Behaviour {
        public VideoAspectRatio aspectRatio;
    }
}

namespace UnityEngine.VR {
    // Empty: the game imports the namespace and uses nothing from it.
    public static class VRSettings { }
}
