/*
 * Scene objects and components are made here in code. Object creates a named GameObject and, given
 * a parent, attaches it without moving it, and the other helpers build on it: Add attaches one
 * component, and Image, Text, Button and Camera add their own settings on top. Prefab passes a
 * finished root to PlayerLoop.MakePrefab.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What the scene builders use to make the objects that a scene file would hold. Art is left
    /// blank: sprites are empty placeholders.
    /// </summary>
    public static class Build
    {
        public static GameObject Object(string name, Transform parent = null)
        {
            GameObject g = new GameObject(name);
            // With false as the second argument the new object keeps its untouched local position,
            // rotation and scale, so it sits at its parent's origin.
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Object(name, parent).AddComponent<T>();
        }

        public static Image Image(string name, Transform parent)
        {
            return Add<Image>(name, parent);
        }

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
        {
            TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
            t.text = text;
            return t;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            Button b = Add<Button>(name, parent);
            // The Image on the button's own object becomes its target graphic. No sprite is set on
            // it.
            b.targetGraphic = b.gameObject.AddComponent<Image>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static Sprite Sprite(string name)
        {
            // The sprite covers the whole 4 by 4 texture, and its pivot is at the centre.
            Sprite s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        public static Camera Camera(string name = "Main Camera")
        {
            Camera c = Add<Camera>(name);
            // A camera that Camera.main should return needs the MainCamera tag.
            c.tag = "MainCamera";
            // At z -10 the camera faces down +z toward objects placed at z 0.
            c.transform.position = new Vector3(0, 0, -10);
            return c;
        }

        public static GameObject Prefab(GameObject root)
        {
            return PlayerLoop.MakePrefab(root);
        }
    }
}
