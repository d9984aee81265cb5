/// <summary>
/// How an enemy attacks. NORMAL bites (EnemyAI's default case); EnemyManager.EnemyOn takes the
/// value as the enemy ID.
/// </summary>
public enum EnemyType
{
	NORMAL,
	GERO,
	TACKLE,
	POISON,
}
