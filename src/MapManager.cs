using UnityEngine;

/// <summary>
/// Places markers on the map. Awake copies the Inspector ratio into GameManager's static.
/// </summary>
public class MapManager : MonoBehaviour {

	public GameObject indicatorHarvester;
	public GameObject indicatorEnemy;
	public float mapToWorldRatio;

	void Awake () {
		GameManager.mapToWorldRatio = mapToWorldRatio;
	}

	/// <summary>
	/// World x and z, relative to the map centre, become the marker's local x and y on the map.
	/// </summary>
	public static void placeOnMap(GameObject indicator, Vector3 worldPosition){
		Vector3 offset = worldPosition - GameManager.mapCenterPos;
		indicator.transform.localPosition = new Vector3(offset.x * GameManager.mapToWorldRatio, offset.z * GameManager.mapToWorldRatio, indicator.transform.localPosition.z);
	}
}
