/*
 * Runs once at Start and merges the meshes on this object and its children into one new mesh on
 * its own MeshFilter. Objects in ExclusionList and objects tagged Draggable are skipped, and every
 * merged source object is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class MeshCombiner : MonoBehaviour 
{
	public List<GameObject> ExclusionList;
	bool combined = false;
	
	void Start()
	{
		combineMeshes();
	}
	
	private void combineMeshes()
	{
		GameObject scopeObj = this.gameObject;
		if(combined==false)
		{
			Vector3 oldPos = scopeObj.transform.position;
			// Zeroing the position first bakes child vertices relative to this object's origin;
			// restoring it afterwards moves the merged mesh back into place.
			scopeObj.transform.position = Vector3.zero;
			MeshFilter[] meshFilters = this.GetComponentsInChildren<MeshFilter>();

			List<MeshFilter> ValidMeshes = new List<MeshFilter>();
			for(int i=0;i< meshFilters.Length;i++)
			{
				if(!ExclusionList.Contains(meshFilters[i].gameObject))
				{
					if(meshFilters[i].gameObject.tag != "Draggable" )
					{
						ValidMeshes.Add(meshFilters[i]);
					}
				}
			}

			CombineInstance[] combine = new CombineInstance[ValidMeshes.Count];
			for (int i = 0; i < ValidMeshes.Count; i++)
			{
				combine[i].mesh = ValidMeshes[i].sharedMesh;
				combine[i].transform = ValidMeshes[i].transform.localToWorldMatrix;
				ValidMeshes[i].gameObject.SetActive(false);
			}
			
			((MeshFilter)scopeObj.transform.GetComponent (typeof(MeshFilter))).mesh = new Mesh();
			((MeshFilter)scopeObj.transform.GetComponent (typeof(MeshFilter))).mesh.CombineMeshes(combine ,true);
			
			// GetComponentsInChildren includes this object's own filter, so the loop can
			// deactivate this object; this turns it back on.
			scopeObj.transform.gameObject.SetActive(true);	
			scopeObj.transform.position = oldPos;
			combined = true;
		}
	}
}
