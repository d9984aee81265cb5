using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the waves. Each wave brings more enemies and, every third wave, one more kind. The next
/// wave starts when all of a wave's enemies are spawned and dead.
/// </summary>
public class SpawnManager : MonoBehaviour
{
	// EnemyManager pools this many enemies.
	private const int MAX_ENEMY = 30;

	public delegate void WaveStartCallback(int waveNumber);
	public static WaveStartCallback waveStart;

	public delegate void WaveEndedCallback();
	public WaveEndedCallback waveEnded;

	[SerializeField] private Transform[] spawnPoints;
	// 0 is endless.
	[SerializeField] private int totalWave = 20;
	[SerializeField] private float spawnInterval = 0.5f;

	[System.NonSerialized]
	public int waveNumber;

	private bool isWave;
	private int spawnLeft;
	private float spawnTime;

	public void WaveStart()
	{
		waveNumber++;
		spawnLeft = 5 + waveNumber;
		spawnTime = spawnInterval;
		isWave = true;
		if (waveStart != null)
		{
			waveStart(waveNumber);
		}
	}

	void Update()
	{
		if (!isWave) return;

		List<Transform> enemyList = SingletonMonoBehaviour<EnemyManager>.Instance.enemyList;
		if (spawnLeft > 0)
		{
			spawnTime -= Time.deltaTime;
			if (spawnTime <= 0 && enemyList.Count < MAX_ENEMY)
			{
				spawnTime = spawnInterval;
				spawnLeft--;
				int kinds = Mathf.Min(waveNumber / 3 + 1, 4);
				SingletonMonoBehaviour<EnemyManager>.Instance.EnemyOn(spawnPoints[Random.Range(0, spawnPoints.Length)], Random.Range(0, kinds));
			}
		}
		else if (enemyList.Count == 0)
		{
			if (waveNumber == totalWave)
			{
				isWave = false;
				if (waveEnded != null)
				{
					waveEnded();
				}
			}
			else
			{
				WaveStart();
			}
		}
	}
}
