/*
 * Copies meshToApply's UVs onto this object's mesh once at start, leaving the geometry unchanged.
 */
using UnityEngine;

public class UVSwapper : MonoBehaviour {

	public Mesh meshToApply;
	
	void Start () {
	    gameObject.GetComponent<MeshFilter>().mesh.uv = meshToApply.uv;
	}
	
	void Update () {
	
	}
}
