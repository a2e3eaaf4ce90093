// Stand-in for the rectTransform() extension that src calls on components (UI_LeaderboardPanel);
// it is not part of Unity UI's documented API: the component's RectTransform.
namespace UnityEngine.UI
{
    public static class ComponentExtensions
    {
        public static RectTransform rectTransform(this Component component) { return component.transform as RectTransform; }
    }
}
