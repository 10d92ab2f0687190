/*
 * Spawns random badger prefabs at this position on a randomized timer, keeping at most numBadgers
 * of its own alive. A coroutine started in Start waits a random first delay. It then loops: it
 * prunes destroyed instances, tries one spawn, and waits again. The trigger callbacks track
 * non-trigger colliders overlapping the point, and no spawn happens while any remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BadgerSpawnPoint : MonoBehaviour {
	
	#region Editor assigned variables
	
	[SerializeField]
	private int numBadgers = 2;
	[SerializeField]
	private float minFirstSpawnDelay;
	[SerializeField]
	private float maxFirstSpawnDelay = 3;
	[SerializeField]
	private float minSpawnDelay = 0.5f;
	[SerializeField]
	private float maxSpawnDelay = 3;
	
	[SerializeField]
	private GameObject[] badgerPrefabs = new GameObject[0];
	[SerializeField]
	private GameObject[] instances;
	
	#endregion
	
	#region Monobehaviour electric boogaloo
	
	private List<GameObject> badgerInstances = new List<GameObject>();
	/// <summary>
	/// Holds the non-trigger colliders inside the spawn trigger; entries whose objects were
	/// destroyed are pruned on every enter and exit.
	/// </summary>
	private List<Collider> blockedBy = new List<Collider>();
	
	void OnTriggerEnter (Collider other)
	{
		blockedBy.RemoveAll(m => m == null);
		if (!other.isTrigger && !blockedBy.Contains(other))
		{
			blockedBy.Add(other);
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		blockedBy.RemoveAll(m => m == null);
		blockedBy.Remove(other);
	}
	
	public void Start()
	{
		StartCoroutine(RespawnCoroutine());
	}
	
	private IEnumerator RespawnCoroutine()
	{
		yield return new WaitForSeconds(Random.Range(minFirstSpawnDelay, maxFirstSpawnDelay));
		
		while (true)
		{
			// Destroyed badgers compare equal to null in Unity, so removing them frees slots for
			// new spawns.
			badgerInstances.RemoveAll(m => m == null);
			Respawn();
			yield return new WaitForSeconds(Random.Range(minSpawnDelay, maxSpawnDelay));
		}
	}
	
	public Delegate onSpawn;
	
	private void Respawn()
	{
		if (badgerPrefabs.Length == 0)
		{
			return;
		}
		
		// The limit counts only badgers this spawn point created.
		if (badgerInstances.Count >= numBadgers)
		{
			return;
		}
		
		if (IsBlocked)
		{
			return;
		}
		
		GameObject newBadger = (GameObject)Instantiate(badgerPrefabs[Random.Range(0, badgerPrefabs.Length)], transform.position, Quaternion.identity);
		badgerInstances.Add(newBadger);
		
		// The handler receives this spawn point, not the new badger.
		onSpawn.Exec(this);
	}
	
	private bool IsBlocked
	{
		get
		{
			return blockedBy.Count > 0;
		}
	}
	
	#endregion
}
