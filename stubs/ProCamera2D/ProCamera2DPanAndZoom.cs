// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom (ProCamera2D): holds its
// switches; no pan or pinch input is read.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DPanAndZoom : MonoBehaviour
    {
        public bool AllowPan = true;
        public bool AllowZoom = true;

        public void CenterPanTargetOnCamera(float interpolant = 1f) { }
    }
}
