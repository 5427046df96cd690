/*
 * Gathers node positions for an iTween path, draws that path in the editor, and copies spawn point
 * positions into enemySpawnPoints at Start.
 */
using System.Collections.Generic;
using UnityEngine;
public class PathEditor : MonoBehaviour
{
	public Transform[] nodeArray;
	public List<Vector3> nodes = new List<Vector3>();
	public Color pathColor = Color.cyan;
	public Transform[] spawnPointTransforms;
	public Vector3[] enemySpawnPoints;
	public bool pathUsed;
	private void OnDrawGizmos()
	{
		// The list is rebuilt on each gizmo draw, so GetNodes returns the positions captured at
		// the last draw.
		nodes.Clear();
		foreach (Transform node in nodeArray)
		{
			nodes.Add(node.position);
		}
		if (nodes.Count > 0)
		{
			iTween.DrawPath(nodes.ToArray(), pathColor);
		}
	}
	public Vector3[] GetNodes()
	{
		return nodes.ToArray();
	}
	private void Start()
	{
		enemySpawnPoints = new Vector3[spawnPointTransforms.Length];
		for (int i = 0; i < spawnPointTransforms.Length; i++)
		{
			enemySpawnPoints[i] = spawnPointTransforms[i].position;
		}
	}
}
