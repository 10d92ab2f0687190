/*
 * Tests BadgerSpawnPoint and TimedBadgerLauncher. Live badgers are counted through
 * CameraTarget.Targets, which lists every live copy of the Listed prefab.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnerTests : Scene
{
	// A prefab whose live copies CameraTarget.Targets lists.
	static GameObject Listed()
	{
		var prefab = Engine.Prefab( "badger" );
		prefab.AddComponent<CameraTarget>();
		prefab.AddComponent<Rigidbody>();
		return prefab;
	}

	static BadgerSpawnPoint SpawnPoint()
	{
		var spawn = Box( "spawn", 0, 0, true ).AddComponent<BadgerSpawnPoint>();
		Engine.Set( spawn, "badgerPrefabs", new[] { Listed() } );
		// All four delay fields are set to 0.1 by name.
		foreach( var delay in new[] { "minFirstSpawnDelay", "maxFirstSpawnDelay", "minSpawnDelay", "maxSpawnDelay" } )
		{
			Engine.Set( spawn, delay, 0.1f );
		}
		return spawn;
	}

	[Fact]
	public void ASpawnPointKeepsUpToNumBadgersAlive()
	{
		var spawned = Count( SpawnPoint().onSpawn );
		Engine.Frame( 50 );
		// Two spawns in 50 frames show that at most two are kept alive. Losing one then brings a
		// third spawn.
		Assert.Equal( 2, spawned() );
		Assert.Equal( 2, CameraTarget.Targets.Length );
		Object.Destroy( CameraTarget.Targets[0].gameObject );
		Engine.Frame( 10 );
		Assert.Equal( 3, spawned() );
		Assert.Equal( 2, CameraTarget.Targets.Length );
	}

	[Fact]
	public void ABlockedSpawnPointSpawnsNothing()
	{
		var spawned = Count( SpawnPoint().onSpawn );
		// A body at x = 0.5, inside the spawn trigger, stops every spawn.
		Box( "blocker", 0.5f, 0, false, true );
		Engine.Frame( 50 );
		Assert.Equal( 0, spawned() );
	}

	[Fact]
	public void ALauncherLaunchesANamedBadgerEveryTimePerSpawnAfterItsDelay()
	{
		var launcher = Add<TimedBadgerLauncher>( "launcher" );
		Engine.Set( launcher, "badgerPrefab", Listed() );
		Engine.Set( launcher, "initialDelay", 0.5f );
		Engine.Set( launcher, "timePerSpawn", 1 );
		Engine.Set( launcher, "launchSpeed", 3 );
		// With initialDelay 0.5 and timePerSpawn 1, no badger exists after 70 frames and one
		// exists after 80. A second follows within 50 more.
		Engine.Frame( 70 );
		Assert.Empty( CameraTarget.Targets );
		Engine.Frame( 10 );
		var first = CameraTarget.Targets.Single();
		// The name adds launchedBadger and a count starting at 1, and the launch speed of 3 points
		// along +z.
		Assert.Equal( "badger(Clone)_launchedBadger1", first.name );
		Near( new Vector3( 0, 0, 3 ), first.rigidbody.velocity );
		Engine.Frame( 50 );
		Assert.Equal( 2, CameraTarget.Targets.Length );
	}
}
