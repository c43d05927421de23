// Stand-in for Unity Standard Assets' VignetteAndChromaticAberration image effect (no rendering).
namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float intensity = 0.036f;
        public float blur = 0.0f;
    }
}
