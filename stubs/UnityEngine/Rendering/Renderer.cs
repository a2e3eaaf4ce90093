// Stand-in for UnityEngine.Renderer and its kinds (Unity engine): no drawing. They keep what is set on
// them; material gives the renderer its own copy the first time, as Unity does; bounds come from the
// transform (position and scale, not rotation) and the sprite.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        static readonly Dictionary<int, string> layerNames = new Dictionary<int, string> { { 0, "Default" } };

        bool enabledField = true;
        Material[] materialsField = new Material[0];
        [NonSerialized] bool ownsMaterials;
        string sortingLayer = "Default";

        public bool enabled { get { return enabledField; } set { enabledField = value; } }
        public int sortingOrder;
        public string sortingLayerName { get { return sortingLayer; } set { sortingLayer = value ?? "Default"; } }
        public int sortingLayerID
        {
            get { return LayerId(sortingLayer); }
            set { sortingLayer = layerNames.TryGetValue(value, out string n) ? n : "Default"; }
        }

        // Sorting layer ids are a fixed function of the name (Default is 0), so the name cache never needs clearing.
        static int LayerId(string name)
        {
            if (name == "Default") return 0;
            // Any name gets an id here; in Unity only the sorting layers defined in the project
            // have ids.
            int id = (int)(Shader.Hash(name) & 0x7fffffff);
            layerNames[id] = name;
            return id;
        }

        public Material sharedMaterial
        {
            get { return materialsField.Length > 0 ? materialsField[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])materialsField.Clone(); }
            set { materialsField = value != null ? (Material[])value.Clone() : new Material[0]; ownsMaterials = false; }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materialsField = new[] { value }; ownsMaterials = true; }
        }
        public Material[] materials
        {
            get
            {
                if (!ownsMaterials)
                {
                    for (int i = 0; i < materialsField.Length; i++)
                        if (materialsField[i] != null) materialsField[i] = new Material(materialsField[i]) { name = materialsField[i].name + " (Instance)" };
                    ownsMaterials = true;
                }
                return (Material[])materialsField.Clone();
            }
            set { materialsField = value != null ? (Material[])value.Clone() : new Material[0]; ownsMaterials = true; }
        }

        /// <summary>
        /// A box of zero size at the transform's position; Unity's bounds enclose the drawn
        /// geometry, such as a mesh.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        static Material defaultMaterial;
        static SpriteRenderer() { PlayerLoop.OnReset += () => defaultMaterial = null; }

        public Sprite sprite;
        public Color color = Color.white;

        public SpriteRenderer()
        {
            if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
            sharedMaterial = defaultMaterial;
        }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale, c = sprite.bounds.center, size = sprite.bounds.size;
                Vector3 center = transform.position + new Vector3(c.x * s.x, c.y * s.y, c.z * s.z);
                return new Bounds(center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetPositions(Vector3[] newPositions)
        {
            for (int i = 0; i < newPositions.Length && i < positions.Length; i++) positions[i] = newPositions[i];
        }
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing, as no trail points are kept; Unity's Clear removes all of them.
        /// </summary>
        public void Clear() { }
    }
}
