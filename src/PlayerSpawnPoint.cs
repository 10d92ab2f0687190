/*
 * Spawns players whenever none are alive and keeps the shared list of live player objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSpawnPoint : MonoBehaviour 
{
	[SerializeField] GameObject[] playerPrefabs;

	/// <summary>
	/// Static, so it is shared by every spawn point and read through PlayerInstances by other
	/// scripts.
	/// </summary>
	static List<GameObject> playerInstances = new List<GameObject>();
	public static GameObject[] PlayerInstances { get { return playerInstances.ToArray(); } }

	public void Update()
	{
		// Remove nulls
		playerInstances.RemoveAll( m => m == null );

		if( playerInstances.Count == 0 )
		{
			Respawn();
		}
	}

	private void Respawn()
	{
		if( playerPrefabs.Length == 0 ) return;

		// Create players
		for( int i = 0; i < Progression.NumberOfPlayers; i++ )
		{
			// Prefabs are reused in turn: three players with two prefabs use indices 0, 1, 0.
			GameObject gObj = (GameObject) GameObject.Instantiate( playerPrefabs[i % playerPrefabs.Length], transform.position, Quaternion.identity );
			gObj.name = gObj.name + "_" + (i+1);
			playerInstances.Add( gObj );
			// Ids start at 1 to match the P1_ input axis names.
			gObj.SendMessage( "SetInputId", i+1 );
		}
	}
}
