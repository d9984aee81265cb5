// Stand-in for the grid path-finding base that EnemyAI extends. With no obstacle map here, the
// path is the straight way to the end point.
using System.Collections.Generic;
using UnityEngine;

public class Pathfinding : MonoBehaviour
{
	public List<Vector3> Path = new List<Vector3>();

	protected void FindPath(Vector3 startPosition, Vector3 endPosition)
	{
		Path.Clear();
		Path.Add(endPosition);
	}
}
