// Stand-in for UnityEngine.LayerMask (the Unity engine can't be had here): a layer bit mask.
namespace UnityEngine {
    public struct LayerMask {
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}
