/*
 * Carries a single inUse flag that marks whether this pooled object is taken.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour {
	
	public bool inUse;
	
}
