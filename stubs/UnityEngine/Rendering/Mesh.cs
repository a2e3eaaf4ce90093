// Stand-in for UnityEngine.Mesh, MeshFilter, CombineInstance and BoneWeight (Unity engine): meshes keep
// their arrays (getters and setters copy, as Unity's do); CombineMeshes joins them in world space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the first bone influence is kept here; Unity's BoneWeight holds four, up to weight3 and
    /// boneIndex3.
    /// </summary>
    public struct BoneWeight
    {
        public float weight0 { get; set; }
        public int boneIndex0 { get; set; }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];
        BoneWeight[] weights = new BoneWeight[0];
        Matrix4x4[] poses = new Matrix4x4[0];

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
        public BoneWeight[] boneWeights { get { return (BoneWeight[])weights.Clone(); } set { weights = (BoneWeight[])value.Clone(); } }
        public Matrix4x4[] bindposes { get { return (Matrix4x4[])poses.Clone(); } set { poses = (Matrix4x4[])value.Clone(); } }

        internal Mesh Copy()
        {
            return new Mesh { name = name, verts = verts, norms = norms, uvs = uvs, tris = tris, weights = weights, poses = poses };
        }

        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true); }
        /// <summary>
        /// mergeSubMeshes is ignored, as meshes here have no submeshes; Unity keeps one submesh per
        /// instance when it is false.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
            List<Vector2> u = new List<Vector2>();
            List<int> t = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                Matrix4x4 m = ci.transform;
                int offset = v.Count;
                foreach (Vector3 p in ci.mesh.verts)
                    v.Add(new Vector3(m.m00 * p.x + m.m01 * p.y + m.m02 * p.z + m.m03, m.m10 * p.x + m.m11 * p.y + m.m12 * p.z + m.m13, m.m20 * p.x + m.m21 * p.y + m.m22 * p.z + m.m23));
                foreach (Vector3 d in ci.mesh.norms)
                    n.Add(new Vector3(m.m00 * d.x + m.m01 * d.y + m.m02 * d.z, m.m10 * d.x + m.m11 * d.y + m.m12 * d.z, m.m20 * d.x + m.m21 * d.y + m.m22 * d.z).normalized);
                u.AddRange(ci.mesh.uvs);
                foreach (int i in ci.mesh.tris) t.Add(i + offset);
            }
            verts = v.ToArray(); norms = n.ToArray(); uvs = u.ToArray(); tris = t.ToArray();
            weights = new BoneWeight[0]; poses = new Matrix4x4[0];
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh meshField;
        [NonSerialized] bool ownsMesh;

        public Mesh sharedMesh { get { return meshField; } set { meshField = value; ownsMesh = false; } }

        /// <summary>This filter's own copy of the mesh, made the first time, as in Unity.</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownsMesh)
                {
                    meshField = meshField != null ? meshField.Copy() : new Mesh();
                    if (meshField.name.Length > 0) meshField.name += " Instance";
                    ownsMesh = true;
                }
                return meshField;
            }
            set { meshField = value; ownsMesh = true; }
        }
    }
}
