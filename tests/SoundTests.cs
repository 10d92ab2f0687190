/*
 * Tests the sound components, each of which plays through an AudioSource on its own object.
 * SoundEvent plays when a Player enters its trigger, SoundTrigger plays on call and
 * SoundRandomAmbient plays after activation. SoundZone sets its volume by where a Player is.
 */
using UnityEngine;
using Xunit;

public class SoundTests : Scene
{
	static AudioClip[] Clips()
	{
		return new[] { new AudioClip { name = "a", length = 1 }, new AudioClip { name = "b", length = 1 } };
	}

	static GameObject Player( float x )
	{
		var player = Box( "player", x, 0, false, true );
		player.tag = "Player";
		return player;
	}

	[Fact]
	public void EventsTriggersAndAmbienceEachPlayAClipAtAShiftedPitch()
	{
		var onEnter = Box( "event", 0, 0, true ).AddComponent<SoundEvent>();
		onEnter.clips = Clips();
		var onCall = Add<SoundTrigger>( "trigger", 20 );
		onCall.clips = Clips();
		var ambient = Add<SoundRandomAmbient>( "ambient", 40 );
		ambient.clips = Clips();
		ambient.minDelay = 0.1f;
		ambient.maxDelay = 0.2f;
		// With no player, no call and no activation, none of the three plays in 20 frames.
		Engine.Frame( 20 );
		foreach( var sound in new Component[] { onEnter, onCall, ambient } )
		{
			Assert.False( sound.GetComponent<AudioSource>().isPlaying );
		}

		// A Player at the origin stands in the event's trigger.
		Player( 0 );
		onCall.PlayAudioClip();
		ambient.Activate();
		Engine.Frame( 15 );
		foreach( var sound in new Component[] { onEnter, onCall, ambient } )
		{
			var source = sound.GetComponent<AudioSource>();
			Assert.True( source.isPlaying );
			// The pitch must differ from 1 by more than 1e-6 and by at most 0.3.
			Assert.InRange( Mathf.Abs( source.pitch - 1 ), 1e-6f, 0.3f );
		}
	}

	[Fact]
	public void AZoneLoopsWhileAPlayerIsWithinMaxDistanceAndMutesOtherwise()
	{
		var zone = Box( "zone", 0, 0, true ).AddComponent<SoundZone>();
		zone.transform.localScale = new Vector3( 20, 1, 20 );
		zone.clip = Clips()[0];
		var source = zone.GetComponent<AudioSource>();
		// At x = 8 the player is inside the box scaled to 20, yet the zone stays silent; at x = 3
		// it plays at full volume.
		var player = Player( 8 );
		Engine.Frame( 3 );
		Assert.Equal( 0, source.volume );
		player.transform.position = new Vector3( 3, 0, 0 );
		Engine.Frame( 3 );
		Assert.Equal( 1, source.volume );
		Assert.True( source.isPlaying && source.loop );
		player.transform.position = new Vector3( 30, 0, 0 );
		Engine.Frame( 3 );
		Assert.Equal( 0, source.volume );
	}
}
