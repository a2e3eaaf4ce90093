/*
 * Builds one skinned mesh from the inspector's MeshFilters or, when that array is empty, from
 * those on this object and its children. A first pass totals the array sizes. A second pass copies
 * vertices, normals, UVs and shifted triangle indices, makes each source a bone weighted fully to
 * its own vertices, and hides its MeshRenderer. Each part of the result still follows its source
 * transform.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour 
{
	public MeshFilter[] meshFilters;
	public Material material;

	void Start () 
	{	

		if(meshFilters.Length == 0)
		{
			Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
			meshFilters = new MeshFilter[filters.Length];
			int h = 0;
			foreach(Component filter in filters) {
				meshFilters[h++] = ((MeshFilter) filter);
			}
			
		}
		
		int numVertices = 0;
		int numNormals = 0;
		int numTris = 0;
		int numUV = 0;
		
		foreach(MeshFilter meshFilter in meshFilters) 
		{	
			numVertices += meshFilter.mesh.vertices.Length;
			numNormals += meshFilter.mesh.normals.Length;
			numTris += meshFilter.mesh.triangles.Length;
			numUV += meshFilter.mesh.uv.Length;
			
			// With no material assigned, the first filter's renderer material is used.
			if(material == null)
				material = (meshFilter.gameObject.GetComponent<Renderer>()).material;
		}
		
		Vector3[] vertices = new Vector3[numVertices];
		Vector3[] normals = new Vector3[numNormals];
		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[]  weights = new BoneWeight[numVertices];
		int[] triangles = new int[numTris];
		Vector2[] uv = new Vector2[numUV];
		int v = 0, n = 0, t = 0, uvi = 0, b = 0;
		
		foreach(MeshFilter meshFilter in meshFilters) 
		{	
			
			foreach(int tri in meshFilter.mesh.triangles) 
			{	
				// Indices are shifted by the count of vertices already copied, so this loop must
				// run before this mesh's vertices are appended; if the first mesh has 4 vertices,
				// the second mesh's index 0 becomes 4.
				triangles[t++] = tri + v;		
			}
			
			///bone stuff
			bones[b] = meshFilter.transform;
			// With an identity bind pose, each vertex, still in its source mesh's local space, is
			// placed by its bone's current transform.
			bindPoses[b] = Matrix4x4.identity;
			
			foreach(Vector3 vertex in meshFilter.mesh.vertices) 
			{
				weights[v].weight0 = 1;
				weights[v].boneIndex0 = b;///bone selection
				vertices[v++] = vertex;
			}			
			
			foreach(Vector3 normal in meshFilter.mesh.normals)
				normals[n++] = normal;
			
			foreach(Vector2 vec in meshFilter.mesh.uv)
				uv[uvi++] = vec;			
			
			b++;
			MeshRenderer renderer = meshFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			if(renderer)
				renderer.enabled = false;
				
			
		}
		
		Mesh newMesh = new Mesh();
		newMesh.name = gameObject.name;
		
		newMesh.vertices = vertices;
		newMesh.normals = normals;
		newMesh.boneWeights = weights;
		newMesh.uv = uv;
		newMesh.triangles = triangles;
		newMesh.bindposes = bindPoses;
		SkinnedMeshRenderer R = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		R.sharedMesh = newMesh;
		R.bones = bones;
		
		gameObject.GetComponent<Renderer>().material = material;
	}

	
}
