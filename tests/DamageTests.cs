/*
 * Checks how Damagable and ApplyDamageOnHit work together. A moving hitter box strikes a target
 * box, which lowers the target's health, fires the damage events and makes the target invincible
 * for a time. Each test builds its target and hitters from the two helpers below and counts event
 * runs with Count.
 */
using System;
using UnityEngine;
using Xunit;

public class DamageTests : Scene
{
	/// <summary>
	/// Places the target at x = 2, in the path of a hitter from the origin. Its health starts at 3,
	/// as the unhit case in the last test shows.
	/// </summary>
	static Damagable Target( out Func<int> damaged, out Func<int> died )
	{
		var target = Box( "target", 2 ).AddComponent<Damagable>();
		damaged = Count( target.OnDamage );
		died = Count( target.OnDie );
		return target;
	}

	static ApplyDamageOnHit Hitter( bool trigger )
	{
		// The hitter sits at the origin with a rigidbody, and trigger chooses whether its collider
		// is a trigger. Its +x velocity of 10 carries it into the target.
		var hitter = Box( "hitter", 0, 0, trigger, true );
		hitter.rigidbody.velocity = new Vector3( 10, 0, 0 );
		return hitter.AddComponent<ApplyDamageOnHit>();
	}

	[Fact]
	public void AHitAppliesDamageThenInvincibilityForAWhile()
	{
		Func<int> damaged, died;
		var target = Target( out damaged, out died );
		var applied = Count( Hitter( false ).onDamageApplied );

		Engine.Frame( 10 );
		Assert.Equal( 2, target.health );
		Assert.Equal( 1, damaged() );
		Assert.Equal( 1, applied() );
		Assert.True( target.isInvincible );

		Engine.Frame( 50 );
		Assert.False( target.isInvincible );
	}

	[Fact]
	public void DamageIsIgnoredWhileInvincibleAndOnDieFiresOnce()
	{
		Func<int> damaged, died;
		var target = Target( out damaged, out died );
		Engine.Frame();

		// The first call takes health from 3 to 2 and starts invincibility, so the second call is
		// ignored.
		target.ApplyDamage( 1 );
		target.ApplyDamage( 1 );
		Assert.Equal( 2, target.health );

		target.invincibleTimeAfterDamage = 0;
		target.isInvincible = false;
		// With invincibility off and no time after damage, 2 - 3 = -1 and then -1 - 1 = -2. That
		// makes three damage runs in all, but only one death.
		target.ApplyDamage( 3 );
		target.ApplyDamage( 1 );
		Assert.Equal( -2, target.health );
		Assert.Equal( 3, damaged() );
		Assert.Equal( 1, died() );
	}

	[Fact]
	public void HitsOutsideTheLayerOrTagMaskDoNothing()
	{
		Func<int> damaged, died;
		var target = Target( out damaged, out died );
		// Neither hitter may hurt the untagged target on the default layer. The first hits only
		// layer 8, and the second, sent back from x = 4, hits only the Player tag.
		Hitter( true ).damageLayerMask = 1 << 8;
		var tagged = Hitter( false );
		tagged.damageTagMask = "Player";
		tagged.transform.position = new Vector3( 4, 0, 0 );
		tagged.rigidbody.velocity = new Vector3( -10, 0, 0 );

		Engine.Frame( 20 );
		Assert.Equal( 3, target.health );
		Assert.Equal( 0, damaged() );

		// Once the target is tagged and on layer 8, a fresh layer-masked hitter lands one point.
		target.gameObject.tag = "Player";
		target.gameObject.layer = 8;
		Hitter( true ).damageLayerMask = 1 << 8;
		Engine.Frame( 10 );
		Assert.Equal( 2, target.health );
	}
}
