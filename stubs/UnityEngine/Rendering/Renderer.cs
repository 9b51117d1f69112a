// Stand-ins for UnityEngine.Renderer and its kinds (MeshRenderer, LineRenderer, TrailRenderer): state only, nothing is drawn.
namespace UnityEngine {
    public class Renderer : Component {
        public bool enabled = true;
        Material shared, own;
        public Material sharedMaterial { get => shared; set => shared = value; }
        // Like the engine: the first read makes this renderer's own copy, which then also becomes its sharedMaterial.
        public Material material {
            get { if (shared != null && own != shared) own = shared = new Material(shared); return shared; }
            set => shared = value;
        }
        internal override void AfterClone() { own = null; }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer {
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Renderer {
        public float time = 5f;
        public void Clear() { }
    }
}
