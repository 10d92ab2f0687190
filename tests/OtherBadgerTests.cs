/*
 * Tests the badgers' steering. BadgerBehaviour walks toward the nearer of its two players, and
 * EvaporatingBadger removes itself after a time. ChargingBadger moves toward the farthest box in
 * the test, or toward a player in its line of sight.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherBadgerTests : Scene
{
	static T Walker<T>( float x, float z ) where T : Component
	{
		// Each walker is a body at the given spot, with maxSpeed 5 and maxWalkAccel 40 set by
		// field name.
		var badger = Box( "badger", x, z, false, true ).AddComponent<T>();
		Engine.Set( badger, "maxSpeed", 5 );
		Engine.Set( badger, "maxWalkAccel", 40 );
		return badger;
	}

	// As the game builds one: a rigidbody, and a larger trigger child that reaches out.
	static PlayerMove Player( float x, float z )
	{
		var player = Box( "player", x, z ).AddComponent<PlayerMove>();
		player.tag = "Player";
		var reach = Box( "reach", x, z, true );
		reach.transform.localScale = new Vector3( 2, 1, 2 );
		reach.transform.parent = player.transform;
		return player;
	}

	[Fact]
	public void ABadgerWalksTowardTheNearerPlayerAndAnEvaporatingOneGoes()
	{
		var badger = Walker<BadgerBehaviour>( 0, 0 );
		// Player one is 8 away at z = 8 and player two 6 away at z = -6, so the badger heads to -z
		// and stays on x = 0.
		Engine.Set( badger, "playerOne", Player( 0, 8 ) );
		Engine.Set( badger, "playerTwo", Player( 0, -6 ) );
		var ghost = Obj( "ghost" ).AddComponent<EvaporatingBadger>();
		Engine.Frame( 50 );
		Assert.True( badger.transform.position.z < -1 );
		Near( 0, badger.transform.position.x );
		Engine.Frame( 170 );
		// The evaporating badger still exists after 220 frames and is gone by 230.
		Assert.True( ghost );
		Engine.Frame( 10 );
		Assert.False( ghost );
	}

	[Fact]
	public void AChargingBadgerRoamsTowardTheFarthestHit()
	{
		var badger = Walker<ChargingBadger>( 0, 0 );
		// The box at x = 9 is farther than the one at z = -3, so the badger moves and turns toward
		// +x.
		Box( "near", 0, -3 );
		Box( "far", 9, 0 );
		Engine.Frame( 20 );
		Assert.True( badger.transform.position.x > 0.3f );
		Near( Vector3.right, badger.transform.forward );
	}

	[Fact]
	public void AChargingBadgerChargesAPlayerInItsLineOfSight()
	{
		var badger = Walker<ChargingBadger>( 0, 0 );
		Engine.Set( badger, "playerOne", Player( 0, 6 ) );
		// The player at z = 6 wins over the farther box at x = 12.
		Box( "far", 12, 0 );
		Engine.Frame( 20 );
		Assert.True( badger.transform.position.z > 0.3f );
		Near( 0, badger.transform.position.x );
	}
}
