/*
 * On old devices, swaps the atlas's sprite material for the assigned one during Awake.
 */
using UnityEngine;

public class AtlasMaterialSwapper : MonoBehaviour {

	public UIAtlas atlas;
	public Material material;
	
	void Awake () {
		if(GameManager.oldDevice){
			atlas.spriteMaterial = material;
		}
	}
}
