// Stand-in for UnityEngine.Gradient (Unity engine): only the members the game calls.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
    }
}
