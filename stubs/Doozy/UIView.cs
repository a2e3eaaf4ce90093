// Stand-in for Doozy UI (Doozy.Engine.UI, Doozy.Engine.UI.Animation): src only imports the
// namespaces, so each holds one of its types and nothing more.
using UnityEngine;

namespace Doozy.Engine.UI
{
    public class UIView : MonoBehaviour { }
}

namespace Doozy.Engine.UI.Animation
{
    public enum AnimationType { }
}
