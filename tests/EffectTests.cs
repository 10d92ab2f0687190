/*
 * Tests three kinds of visual effect. ScaleTo tweens the local scale through iTween, and
 * FlashingObject flickers or tints a renderer. RandomAnimRate and CharacterAnimation set the speed
 * of an Animation's clip.
 */
using UnityEngine;
using Xunit;

public class EffectTests : Scene
{
	[Fact]
	public void ScaleToTweensWithItsEasingSetsAndScalesFrom()
	{
		var scaler = Add<ScaleTo>( "scaler" );
		scaler.easingFunction = iTween.EaseType.easeInQuad;
		Engine.Frame();
		scaler.DoScaleTo( new Vector3( 3, 3, 3 ) );
		// 1.5 is a quarter of the way from 1 to 3, which easeInQuad, as t squared, reaches at half
		// the tween's time.
		Engine.Frame( 13 );
		Near( 1.5f, scaler.transform.localScale.x, 0.1f );
		Engine.Frame( 20 );
		Assert.Equal( new Vector3( 3, 3, 3 ), scaler.transform.localScale );

		// ScaleFrom jumps to zero at once and then tweens back. The immediate ScaleTo, cut in five
		// frames later, still ends at one.
		scaler.DoScaleFrom( Vector3.zero );
		Assert.Equal( Vector3.zero, scaler.transform.localScale );
		Engine.Frame( 5 );
		scaler.DoScaleToImmediate( Vector3.one );
		Engine.Frame( 30 );
		Assert.Equal( Vector3.one, scaler.transform.localScale );
	}

	[Fact]
	public void FlashingFlickersOrTintsAndRestores()
	{
		var flash = Add<FlashingObject>( "flash" );
		flash.flashRate = 0.1f;
		flash.flashDuration = 0.5f;
		flash.startFlashingOnLoad = true;
		var stopped = Count( flash.onStoppedFlashing );
		var renderer = flash.gameObject.AddComponent<Renderer>();
		// With flashRate 0.1 and flashDuration 0.5, the renderer is off at frame 7 and on again at
		// frame 12. It is also left on once the flashing stops.
		Engine.Frame( 7 );
		Assert.False( renderer.enabled );
		Engine.Frame( 5 );
		Assert.True( renderer.enabled );
		Engine.Frame( 30 );
		Assert.Equal( 1, stopped() );
		Assert.True( renderer.enabled );

		// In Color mode the renderer gets a red copy while the blue material stays untouched.
		// After the stop the original is back and the copy is destroyed, which makes it test
		// false.
		var material = new Material { color = Color.blue };
		renderer.sharedMaterial = material;
		flash.flashType = FlashingObject.FlashType.Color;
		flash.flashColor = Color.red;
		flash.StartFlashing();
		Engine.Frame( 6 );
		var tint = renderer.sharedMaterial;
		Assert.Equal( Color.red, tint.color );
		Assert.Equal( Color.blue, material.color );
		Engine.Frame( 30 );
		Assert.Same( material, renderer.sharedMaterial );
		Assert.False( tint );
	}

	[Fact]
	public void AnimationSpeedIsRandomOrFollowsTheForwardSpeed()
	{
		var walker = Box( "walker", 0, 0, false, true );
		var animation = walker.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "walk", length = 1 };
		Engine.Set( walker.AddComponent<RandomAnimRate>(), "minSpeed", 1.25f );
		Engine.Frame();
		Assert.Equal( 1.25f, animation["walk"].speed );

		Engine.Set( walker.AddComponent<CharacterAnimation>(), "animRoot", animation );
		Engine.Set( walker.GetComponent<CharacterAnimation>(), "maxAnimSpeed", 3 );
		// Moving forward at 0.5 with maxAnimSpeed 3 gives a clip speed of 1.5 in place of the
		// random 1.25.
		walker.rigidbody.velocity = new Vector3( 0, 0, 0.5f );
		Engine.Frame( 2 );
		Near( 1.5f, animation["walk"].speed );
		Assert.True( animation.isPlaying );
	}
}
