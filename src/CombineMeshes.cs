/*
 * During Awake, merges the shared meshes of all child SkinnedMeshRenderers into one new mesh on
 * this object, then deactivates those children. Each child's localToWorldMatrix is baked into its
 * vertices. The whole merged mesh uses the material of the last renderer found.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMeshes : MonoBehaviour {

	public string tagToCombine;
	
	Material combinedMaterial;
	
	void Awake() {
		
		List<SkinnedMeshRenderer> skinnedMeshRendererList = new List<SkinnedMeshRenderer>();
		
		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer smr in skinnedMeshRenderers) {
			skinnedMeshRendererList.Add(smr);
			// This is overwritten on each pass, so the last renderer wins.
			combinedMaterial = smr.material;
		}
		
		skinnedMeshRenderers = skinnedMeshRendererList.ToArray();
		
		CombineInstance[] combine = new CombineInstance[skinnedMeshRenderers.Length];
		
		for (int i = 0; i < skinnedMeshRenderers.Length; i++) {
			
			combine[i].mesh = skinnedMeshRenderers[i].sharedMesh;
			// The vertices are baked in world space, so the merged mesh lines up with the
			// originals only if this object sits at the identity transform.
			combine[i].transform = skinnedMeshRenderers[i].transform.localToWorldMatrix;
			
			// Hiding the sources stops them from drawing on top of the merged copy.
			skinnedMeshRenderers[i].gameObject.SetActive(false);
		}
		
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.GetComponent<MeshFilter>().mesh.Optimize();
		transform.GetComponent<MeshRenderer>().material = combinedMaterial;
		transform.gameObject.SetActive(true);
	}
}
