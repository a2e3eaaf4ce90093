// Stand-in for Doozy UI (Doozy.Engine.UI, Doozy.Engine.UI.Animation): src only imports the
// namespaces; UIView shows and hides its object at once, with its events.
using UnityEngine;
using UnityEngine.Events;

namespace Doozy.Engine.UI
{
    public class UIView : MonoBehaviour
    {
        public UnityEvent OnShow = new UnityEvent(), OnHide = new UnityEvent();

        public bool IsVisible { get { return gameObject.activeSelf; } }
        public bool IsHidden { get { return !gameObject.activeSelf; } }

        public void Show(bool instantAction = false)
        {
            gameObject.SetActive(true);
            OnShow.Invoke();
        }

        public void Hide(bool instantAction = false)
        {
            gameObject.SetActive(false);
            OnHide.Invoke();
        }
    }
}

namespace Doozy.Engine.UI.Animation
{
    public enum AnimationType { Undefined = 0, Show = 1, Hide = 2, Loop = 3, Punch = 4, State = 5 }
}
