// Stand-in for UnityEngine.Ray (the Unity engine can't be had here): an origin and a normalized direction.
namespace UnityEngine {
    public struct Ray {
        Vector3 dir;
        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

    }
}
