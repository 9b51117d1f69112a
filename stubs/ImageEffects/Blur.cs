// Stand-in for the standard assets' Blur image effect: keeps its strength, blurs nothing.
namespace UnityStandardAssets.ImageEffects {
    public class Blur : UnityEngine.MonoBehaviour {
        public float effectStrength;
    }
}
