// Stand-in for UnityEngine.Animator (Unity engine): the game only names it (its characters animate with
// Spine); no animation runs.
namespace UnityEngine
{
    public class Animator : Behaviour { }
}
