// Stand-in for UnityEngine.Grid (Unity engine): the game only names it.
namespace UnityEngine
{
    public class GridLayout : Behaviour { }
    public sealed class Grid : GridLayout { }
}
