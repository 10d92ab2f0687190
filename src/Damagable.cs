/*
 * Health store that receives ApplyDamage: OnDie fires when health first drops from above zero to
 * zero or below, OnDamage fires on every hit it accepts, and a coroutine then ignores damage for
 * invincibleTimeAfterDamage seconds.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Prototyping/Actors/Damagable")]
public class Damagable : MonoBehaviour
{
	public bool isInvincible = false;
	public int health = 3;
	public float invincibleTimeAfterDamage = 1.0f;

	public Delegate OnDamage;
	public Delegate OnDie;

	public void ApplyDamage( int amount )
	{
		if( isInvincible == false)
		{
			int newHealth = this.health - amount;

			// The health > 0 check makes OnDie fire only once. Health can still go below zero: a
			// hit of 3 at health 1 leaves -2.
			if( health > 0 && newHealth <= 0 )
			{
				health = 0;
				OnDie.Exec( this );
			}
			
			health = newHealth;

			// A value of zero or less means there is no invincible period after a hit.
			if ( invincibleTimeAfterDamage > 0.0f )
			{
				StartCoroutine( DamageInvincibleCoroutine() );
			}

			OnDamage.Exec( this );
		}
	}

	IEnumerator DamageInvincibleCoroutine()
	{
		isInvincible = true;
		yield return new WaitForSeconds( invincibleTimeAfterDamage );
		isInvincible = false;
	}
}
