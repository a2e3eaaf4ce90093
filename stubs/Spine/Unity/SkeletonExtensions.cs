// Stand-in for Spine.Unity.SkeletonExtensions (spine-unity) and MeshGenerator: Slot.SetColor, and
// the mesh generator named by src's MeshGeneratorBuffers (no mesh is made).
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color color)
        {
            slot.R = color.r;
            slot.G = color.g;
            slot.B = color.b;
            slot.A = color.a;
        }

        public static Color GetColor(this Slot s) { return new Color(s.R, s.G, s.B, s.A); }
    }

    public class MeshGenerator { }
}
