/*
 * Sends an ApplyDamage message carrying damageAmount to any object it touches that passes the
 * layer and tag filters, then fires onDamageApplied.
 */
using UnityEngine;

public class ApplyDamageOnHit : MonoBehaviour
{
	public LayerMask damageLayerMask = -1;
	public string damageTagMask;
	public int damageAmount = 1;

	public Delegate onDamageApplied;

	public void OnTriggerEnter( Collider other )
	{
		ApplyDamageTo( other.gameObject );
	}

	public void OnCollisionEnter( Collision col )
	{
		ApplyDamageTo( col.gameObject );
	}

	private void ApplyDamageTo( GameObject otherObject )
	{
		if( !otherObject )
		{
			return;
		}
		// A mask of -1 skips the layer check. Otherwise the object's layer bit must be set: an
		// object on layer 8 needs bit 1<<8.
		if( damageLayerMask.value != -1 && ( ( damageLayerMask.value & ( 1 << otherObject.layer ) ) == 0 ) )
		{
			return;
		}
		// An empty tag mask accepts every tag.
		if( damageTagMask.Length > 0 && damageTagMask != otherObject.tag )
		{
			return;
		}

		// With DontRequireReceiver nothing fails when the object has no ApplyDamage method, and
		// onDamageApplied still fires.
		otherObject.SendMessage( "ApplyDamage", damageAmount, SendMessageOptions.DontRequireReceiver );

		onDamageApplied.Exec( this );
	}
}
