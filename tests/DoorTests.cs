/*
 * Tests DoorCollider and DoorColliderKey. An open door has a trigger collider and plays "open" on
 * a visual found through that trigger; a closed door reverses both. The plain door opens on
 * interaction and stays open on interaction while a Player stands in it. The key door opens while
 * a Player carries the key and fires onCantOpen when interacted with without it.
 */
using UnityEngine;
using Xunit;

public class DoorTests : Scene
{
	// A visual the door finds through its trigger: tagged, with an Animation holding "open" and "close".
	static Animation Visual<T>( string tag, float z ) where T : Component
	{
		// A trigger body at the door's spot, so the door's trigger can find it by tag.
		var visual = Box( "visual", 0, z, true, true );
		visual.tag = tag;
		var animation = visual.AddComponent<Animation>();
		foreach( var clip in new[] { "open", "close" } )
		{
			animation.AddClip( new AnimationClip { name = clip, length = 1 }, clip );
		}
		// animRoot is set by name on the visual component, pointing it at the two clips just
		// added.
		Engine.Set( visual.AddComponent<T>(), "animRoot", animation );
		return animation;
	}

	[Fact]
	public void ADoorOpensOnInteractionUnlessBlockedAndLeavesNavigation()
	{
		// The near waypoint lies in the door's box. Once the door opens it counts as a door
		// waypoint, and the nearest node to the origin becomes the far one at x = 5.
		var near = Add<Waypoint>( "near", 0, 0.3f );
		var far = Add<Waypoint>( "far", 5 );
		var door = Box( "door" ).AddComponent<DoorCollider>();
		var opened = Count( door.onOpened );
		var closed = Count( door.onClosed );
		var animation = Visual<DoorVisual>( "Door_Visual", 0 );
		// The pusher starts at x = -3 and moves +x at 10, so it collides with the door and
		// interacts with it.
		var pusher = Box( "pusher", -3, 0, false, true );
		pusher.AddComponent<InteractOnCollision>();
		pusher.rigidbody.velocity = new Vector3( 10, 0, 0 );
		Engine.Frame( 20 );
		Assert.True( door.collider.isTrigger );
		Assert.Equal( 1, opened() );
		Assert.True( animation["open"].isPlaying );
		Assert.True( DoorCollider.IsDoorWaypoint( near ) );
		Assert.Same( far, Navigation.GetNearestNode( Vector3.zero ) );

		var player = Box( "player", 0, 0, false, true );
		player.tag = "Player";
		Engine.Frame( 2 );
		// With a Player in the doorway the interaction leaves the door open; once the player is at
		// z = 10, the same call closes it.
		door.DoInteraction();
		Assert.True( door.collider.isTrigger );
		player.transform.position = new Vector3( 0, 0, 10 );
		Engine.Frame( 2 );
		door.DoInteraction();
		Assert.False( door.collider.isTrigger );
		Assert.Equal( 1, closed() );
		Assert.True( animation["close"].isPlaying );
	}

	[Fact]
	public void TheKeyDoorOpensWhileAPlayerHoldsTheKey()
	{
		var key = Box( "key", 2, 0, true ).AddComponent<Key>();
		var picked = Count( key.onPickup );
		var dropped = Count( key.onDrop );
		var door = Box( "door", 0, 5 ).AddComponent<DoorColliderKey>();
		var opened = Count( door.onOpened );
		var closed = Count( door.onClosed );
		var refused = Count( door.onCantOpen );
		var animation = Visual<DoorVisualKey>( "Door_Visual_Key", 5 );
		var owner = Box( "owner", 0, 0, false, true );
		owner.tag = "Player";
		owner.AddComponent<PlayerAnimations>();
		// Without the key, the closed door fires onCantOpen instead of opening.
		Engine.Frame( 10 );
		Assert.False( door.collider.isTrigger );
		door.DoInteraction();
		Assert.Equal( 1, refused() );

		// Moving +x carries the owner into the key at x = 2. The key then rides about 1.2 above
		// the owner, and the door at z = 5 opens with no interaction.
		owner.rigidbody.velocity = new Vector3( 10, 0, 0 );
		Engine.Frame( 10 );
		Assert.Equal( 1, picked() );
		Near( owner.transform.position + new Vector3( 0, 1.2f, 0 ), key.transform.position, 0.25f );
		Assert.True( door.collider.isTrigger );
		Assert.Equal( 1, opened() );
		Assert.True( animation["open"].isPlaying );

		var stander = Box( "stander", 0, 5, false, true );
		stander.tag = "Player";
		// Destroying the carrier drops the key to y = 0. The door stays open while the stander is
		// in it and closes only after the stander leaves.
		Object.Destroy( owner );
		Engine.Frame( 5 );
		Assert.Equal( 1, dropped() );
		Assert.Equal( 0, key.transform.position.y );
		Assert.True( door.collider.isTrigger );
		stander.transform.position = new Vector3( 0, 0, 20 );
		Engine.Frame( 5 );
		Assert.False( door.collider.isTrigger );
		Assert.Equal( 1, closed() );
	}
}
