// Stands in for the renderer's image effects (Unity's standard assets) that the scripts use: plain
// behaviours to switch on and off; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }

    public class ImageEffectBase : MonoBehaviour
    {
        protected Material material;
    }

    public static class ImageEffects
    {
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius) { }
    }
}

namespace UnityEngine
{
    public class Material : Object { }
    public class RenderTexture : Object { }
}
