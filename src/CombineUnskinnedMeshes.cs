/*
 * During Awake, merges the shared meshes of all child MeshFilters into one new mesh on this
 * object's own filter, then deactivates those children. Each child's world matrix is baked into
 * its vertices. The whole result uses the material of the last child found.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineUnskinnedMeshes : MonoBehaviour {

	public string tagToCombine;
	
	Material combinedMaterial;
	
	void Awake() {
		
		List<MeshFilter> meshFilterList = new List<MeshFilter>();
		
		// The children's filters only; this object's own filter receives the result.
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		foreach(MeshFilter meshFilter in meshFilters) {
			if(meshFilter.gameObject == gameObject) {
				continue;
			}
			meshFilterList.Add(meshFilter);
			// This is overwritten on each pass, so the last child's material is the one applied to
			// the merged mesh.
			combinedMaterial = meshFilter.renderer.material;
		}
		
		meshFilters = meshFilterList.ToArray();
		
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for (int i = 0; i < meshFilters.Length; i++) {
			
			combine[i].mesh = meshFilters[i].sharedMesh;
			// The world matrix places the vertices correctly only if this object has the identity
			// transform.
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			
			// Deactivating the sources leaves only the merged mesh drawing.
			meshFilters[i].gameObject.SetActive(false);
		}
		
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.GetComponent<MeshFilter>().mesh.Optimize();
		transform.GetComponent<MeshRenderer>().material = combinedMaterial;
		transform.gameObject.SetActive(true);
	}
}
