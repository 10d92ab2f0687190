/*
 * Runs WanderingBadger through the stub engine one frame at a time. The badger must walk a
 * waypoint graph without turning back or passing a door. It must charge a player its radar sees,
 * then go round a wall along the graph. A bump during the wind-up must end the charge, and a bump
 * while wandering must daze it until a delayed destroy removes it. Graph, Join and Badger build
 * the scenes these tests share.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BadgerTests : Scene
{
	/// <summary>
	/// Reads x,z pairs and joins each node to the one before it, so Graph(0,0,6,0) makes w0 at
	/// (0,0) and w1 at (6,0), linked; an odd trailing value is dropped.
	/// </summary>
	static Waypoint[] Graph( params float[] xz )
	{
		var nodes = new Waypoint[xz.Length / 2];
		for( int i = 0; i < nodes.Length; i++ )
		{
			nodes[i] = Add<Waypoint>( "w" + i, xz[2 * i], xz[2 * i + 1] );
			if( i > 0 )
			{
				Join( nodes[i - 1], nodes[i] );
			}
		}
		return nodes;
	}

	static void Join( Waypoint a, Waypoint b )
	{
		// The same Connection goes on both ends, so the link can be walked either way.
		var c = new Connection( a, b );
		a.Connections.Add( c );
		b.Connections.Add( c );
	}

	static WanderingBadger Badger( float x, float z, float radar = 0 )
	{
		var badger = Box( "badger", x, z ).AddComponent<WanderingBadger>();
		// Bits 8 and 9 match the layers the tests give the player and the wall.
		Engine.Set( badger, "layers", (LayerMask)( ( 1 << 8 ) | ( 1 << 9 ) ) );
		if( radar > 0 )
		{
			var eye = Box( "radar", x, z, true );
			eye.transform.localScale = new Vector3( radar, 1, radar );
			// Parented after scaling, so the trigger box stays radar wide and moves with the
			// badger.
			eye.transform.parent = badger.transform;
			Engine.Set( eye.AddComponent<WanderingBadgerRadar>(), "badger", badger );
		}
		return badger;
	}

	[Fact]
	public void AWanderingBadgerGoesOnWithoutTurningBackOrThroughDoors()
	{
		var w = Graph( 0, 0, 6, 0, 6, 6, 0, 6 );
		Join( w[3], w[0] );
		var doorway = Add<Waypoint>( "doorway", -6, 0 );
		Join( w[0], doorway );
		Box( "door", -6.2f, 0 ).AddComponent<DoorCollider>();
		var badger = Badger( 0.2f, 0.2f );
		var visits = new List<Waypoint>();
		for( int i = 0; i < 1500; i++ )
		{
			Engine.Frame();
			var at = w.Concat( new[] { doorway } ).FirstOrDefault( n => Vector3.Distance( n.transform.position, badger.transform.position ) < 0.5f );
			if( at != null && ( visits.Count == 0 || visits.Last() != at ) )
			{
				visits.Add( at );
			}
		}
		Assert.True( visits.Count >= 5, string.Join( ",", visits ) );
		Assert.DoesNotContain( doorway, visits );
		// No A, B, A run is allowed: the badger never heads straight back to the node it just
		// left.
		for( int i = 2; i < visits.Count; i++ )
		{
			Assert.NotSame( visits[i - 2], visits[i] );
		}
	}

	[Fact]
	public void ABadgerChargesAVisiblePlayerAndAfterAWallSeeksItAlongAPath()
	{
		Graph( 0, 0, 0, 4, 8, 4, 8, 0 );
		var badger = Badger( 0, 0, 30 );
		var hitWall = Count( badger.onHitWall );
		var hitPlayer = Count( badger.onHitPlayer );
		var player = Box( "player", 8 );
		player.tag = "Player";
		player.layer = 8;
		player.AddComponent<PlayerMove>();
		Engine.Frame( 5 );
		Assert.True( badger.Charging );

		var wall = Box( "wall", 4 );
		wall.layer = 9;
		wall.transform.localScale = new Vector3( 1, 1, 3 );
		float deepest = 0;
		for( int i = 0; i < 2000 && hitPlayer() == 0; i++ )
		{
			Engine.Frame();
			// Clamp with deepest as the minimum keeps the running maximum of z: deepest 2 and z 1
			// give 2, and z 3.5 gives 3.5. Passing z 3 shows the badger went round the wall by the
			// path nodes at z 4.
			deepest = Mathf.Clamp( badger.transform.position.z, deepest, 100 );
			Assert.False( hitWall() == 1 && i < 50 );
		}
		Assert.Equal( 1, hitWall() );
		Assert.Equal( 1, hitPlayer() );
		Assert.True( deepest > 3 );
	}

	[Fact]
	public void ABumpDuringTheWindUpEndsTheCharge()
	{
		var badger = Badger( 0, 0 );
		Box( "wall", -1 );
		badger.rigidbody.velocity = new Vector3( -5, 0, 0 );
		badger.ChargeAt( Add<PlayerMove>( "player", 8 ) );
		Engine.Frame( 60 );
		Assert.True( badger.Seeking );
	}

	[Fact]
	public void ABumpWhileWanderingDazesThenWandersAndADeadBadgerGoes()
	{
		Graph( 6, 0 );
		var badger = Badger( 0, 0 );
		var other = Badger( 9, 0 );
		var bumped = Count( badger.onHitOtherBadger );
		badger.gameObject.AddComponent<DelayedDestroy>();
		for( int i = 0; i < 500 && bumped() == 0; i++ )
		{
			Engine.Frame();
		}
		Assert.Equal( 1, bumped() );
		// The bump knocks it back at about 5 units per second along -x.
		Near( new Vector3( -5, 0, 0 ), badger.rigidbody.velocity, 0.5f );
		Assert.False( badger.Wandering );
		Engine.Frame( 30 );
		Assert.True( badger.Wandering );

		badger.GetComponent<DelayedDestroy>().DoDelayedDestroy();
		Engine.Frame( 70 );
		Assert.True( badger );
		Engine.Frame( 10 );
		Assert.False( badger );
	}
}
