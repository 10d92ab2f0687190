/*
 * Trigger volume that asks its badger to charge when an object tagged Player is inside, the badger
 * is not already charging, and IsVisible finds a clear line to it. The check runs again on every
 * stay, so a player who comes into view later still triggers a charge.
 */
using UnityEngine;

public class WanderingBadgerRadar : MonoBehaviour
{
	[SerializeField]
	private WanderingBadger badger;

	public void OnTriggerEnter( Collider other )
	{
		if( other.gameObject.tag == "Player" && !badger.Charging && badger.IsVisible( other.gameObject ) )
		{
			Charge( other.gameObject );
		}
	}

	public void OnTriggerStay( Collider other )
	{
		if( other.gameObject.tag == "Player" && !badger.Charging && badger.IsVisible( other.gameObject ) )
		{
			Charge( other.gameObject );
		}
	}

	public void OnTriggerExit( Collider other )
	{
	}

	private void Charge( GameObject go )
	{
		badger.ChargeAt( go.GetComponent<PlayerMove>() );
	}
}
