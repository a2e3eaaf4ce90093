// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the script base. The player loop calls
// its messages (Awake, OnEnable, Start, Update, ...) by name, as Unity does; coroutines and
// Invoke run on the loop's clock.
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = PlayerLoop.Call(this, methodName, value, true);
            if (!(result is IEnumerator routine)) return null;
            if (!go.activeInHierarchy) return StartCoroutine(routine);
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, c => c.Root == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) PlayerLoop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, c => c.MethodName == methodName); }
        public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
        public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
