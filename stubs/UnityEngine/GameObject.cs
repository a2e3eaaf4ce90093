// Stand-in for UnityEngine.GameObject (Unity engine): components, active flags, tags, layers,
// scene membership, Find and messages. Every object gets a RectTransform, which is a Transform.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isPrefab;
        internal int sceneHandle;
        string gameObjectName;
        readonly Transform transformField;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            gameObjectName = name;
            transformField = new RectTransform();
            Attach(transformField);
            PlayerLoop.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal override string NameGet() { return gameObjectName; }
        internal override void NameSet(string value) { gameObjectName = value; }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
        /// in the tag manager is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
        /// for other values.
        /// </summary>
        public int layer;

        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transformField; t != null; t = t.parentField)
                    if (!t.go.activeSelfField || t.go.isPrefab) return false;
                return true;
            }
        }

        public Scene scene { get { return new Scene(transformField.root.go.sceneHandle); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            List<GameObject> before = PlayerLoop.ActiveSubtree(this);
            activeSelfField = value;
            PlayerLoop.ActiveChanged(this, before);
        }

        /// <summary>
        /// This is a plain string comparison, so an undefined tag just gives false, unlike Unity,
        /// which logs an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        void Attach(Component c) { c.go = this; components.Add(c); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return transformField;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            PlayerLoop.ComponentAdded(c);
            return c;
        }

        internal bool InPrefab { get { return transformField.root.go.isPrefab; } }

        internal IEnumerable<Component> Live() { return components.Where(c => !c.destroyed); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return Live().FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string type) { return Live().FirstOrDefault(c => c.GetType().Name == type); }
        public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return Live().Where(type.IsInstanceOfType).ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Searched(includeInactive).SelectMany(g => g.Live().OfType<T>()).ToArray(); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Searched(includeInactive).SelectMany(g => g.Live().Where(type.IsInstanceOfType)).ToArray(); }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            for (Transform t = transformField; t != null; t = t.parentField)
                if (includeInactive || t.go.activeInHierarchy) found.AddRange(t.go.Live().OfType<T>());
            return found.ToArray();
        }

        // A prefab asset is searched by its objects' own active flags, as Unity does.
        IEnumerable<GameObject> Searched(bool includeInactive)
        {
            if (!InPrefab) return Subtree(includeInactive);
            return Subtree(true).Where(g => includeInactive || g.transform.GetComponentsInParent<Transform>(true).All(t => t.go.activeSelfField));
        }

        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transformField.children.ToArray())
                foreach (GameObject g in child.go.Subtree(includeInactive)) yield return g;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!PlayerLoop.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in PlayerLoop.LiveObjects().Where(g => g.transform.parentField == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return PlayerLoop.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
