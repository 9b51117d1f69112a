// Stand-ins for UnityEngine.Material and Shader: property stores, no shading (Shader.Find finds nothing here).
using System.Collections.Generic;

namespace UnityEngine {
    public class Shader : Object {
        public static Shader Find(string name) => null;
    }

    public class Material : Object {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader;
        public int renderQueue = 2000;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) {
            name = source.name; shader = source.shader; renderQueue = source.renderQueue;
            mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
            colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
    }
}
