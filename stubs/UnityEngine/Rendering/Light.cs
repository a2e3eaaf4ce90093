// Stand-in for UnityEngine.Light and RenderSettings (Unity engine): no lighting; they keep what is set.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public float shadowStrength = 1f;
    }

    public static class RenderSettings
    {
        static RenderSettings() { PlayerLoop.OnReset += Clear; Clear(); }
        static void Clear() { ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f); ambientIntensity = 1f; }

        public static Color ambientSkyColor { get; set; }
        public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }
        public static float ambientIntensity { get; set; }
    }
}
