// Stand-in for UnityEngine.Gizmos (Unity engine): editor drawing; the draw calls do nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        static Gizmos() { PlayerLoop.OnReset += () => color = Color.white; }

        public static Color color { get; set; } = Color.white;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
