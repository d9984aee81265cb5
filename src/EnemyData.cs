/*
 * Serializable settings for one kind of enemy: its look, collider sizes, attack reach and timing,
 * blood timing and placement, score points, and the nested Parameter stats.
 */
using UnityEngine;

[System.Serializable]
public class EnemyData
{
	[System.Serializable]
	public class Parameter
	{
		public float healthMax;
		public float moveSpeed;
		public float attackDeley;
		public float attackDamage;
	}

	public EnemyType type;
	public Material material;
	public RuntimeAnimatorController animController;
	public Vector3 scale = Vector3.one;
	public Vector3 colliderSize = Vector3.one;
	public Vector3 atkColliderPos;
	public float attackDistance;
	public float atkColliderWait;
	public float bloodWait;
	public float bloodPos = 1;
	public int point;
	public Parameter param = new Parameter();
}
