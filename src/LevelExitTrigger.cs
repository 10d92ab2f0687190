using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelExitTrigger : MonoBehaviour 
{
	[SerializeField] string playerTag = "Player";
#region Messages
	public Delegate onLevelFinished;
#endregion
	List<GameObject> contains = new List<GameObject>();
	bool levelFinished;

	void Start()
	{
		levelFinished = false;	
	}



	#region trigger detection
	public void OnCollisionEnter( Collision col ) 
	{
		OnTriggerEnter( col.collider );	
	}

	public void OnCollisionExit( Collision col )
	{
		OnTriggerExit( col.collider );
	}

	public void OnTriggerEnter( Collider other )
	{
		if( other.tag != playerTag ) return;

		contains.Add( other.gameObject );

		contains.RemoveAll( m => m == null );
	}

	public void OnTriggerExit( Collider other )
	{
		contains.RemoveAll( m => m == null );

		contains.Remove( other.gameObject );
	}
	#endregion

	public void Update()
	{
		// If no one is standing in it, don't bother
		if( contains.Count == 0 ) return;
		if( levelFinished ) return;

		// If not all players are standing in it, don't bother
		foreach( var p in PlayerSpawnPoint.PlayerInstances )
		{
			if( !contains.Contains( p ) ) return;
		}

		// Well, all players are standing in it! Finish level, then!
		onLevelFinished.Exec(this);
		levelFinished = true;
	}
}
