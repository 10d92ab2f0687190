/*
 * Launches a badger prefab at a fixed interval after a start delay, giving each copy a numbered
 * name and an instant velocity along launchDirection. TimedBadger only holds a timePerLaunch
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimedBadger : MonoBehaviour {
	public float timePerLaunch;
}

public class TimedBadgerLauncher : MonoBehaviour 
{
	[SerializeField] private float timePerSpawn = 5;
	[SerializeField] private float initialDelay;
	[SerializeField] private GameObject badgerPrefab;
	[SerializeField] private Vector3 launchDirection = Vector3.forward;
	[SerializeField] private float launchSpeed;

	List<GameObject> badgers = new List<GameObject>();

	float timeSinceLastLaunch = 0;
	float delayRemaining;

	int count = 0;

	// Use this for initialization
	void Start () 
	{
		delayRemaining = initialDelay;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once the delay has passed, delayRemaining keeps falling below zero, so this check never
		// blocks again.
		if( ( delayRemaining -= Time.deltaTime ) > 0 ) return;

		badgers.RemoveAll( m => m == null );

		// Launch time
		timeSinceLastLaunch += Time.deltaTime;

		// The timer starts at zero, so with initialDelay 2 and timePerSpawn 5 the first launch
		// comes at about 7 seconds.
		if( timeSinceLastLaunch >= timePerSpawn )
		{
			LaunchAMotherFuckingBadger();
		}
	}

	void LaunchAMotherFuckingBadger()
	{
		timeSinceLastLaunch = 0;

		GameObject bdgr = (GameObject)GameObject.Instantiate( badgerPrefab, transform.position, Quaternion.LookRotation(launchDirection) );
		// count is incremented before use, so the first badger's suffix is 1.
		bdgr.name = bdgr.name + "_launchedBadger" + ( count+=1 );
		badgers.Add( bdgr );

		// VelocityChange ignores mass, and normalizing makes launchSpeed the exact launch speed.
		bdgr.rigidbody.AddForce( launchDirection.normalized * launchSpeed, ForceMode.VelocityChange );
	}


}
