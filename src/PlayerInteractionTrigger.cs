/*
 * Keeps a list of objects touching this collider and, on an action press, sends DoInteraction to
 * each of them.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof(Collider) )]
public class PlayerInteractionTrigger : MonoBehaviour 
{
	List<GameObject> contains = new List<GameObject>();

	#region events

	public void ApplyInput( PlayerInputData data )
	{
		if( !data.action ) return;

		// Destroyed objects compare equal to null in Unity, so they are pruned before
		// broadcasting.
		contains.RemoveAll( m => m == null );
		foreach( var c in contains )
		{
			// DontRequireReceiver lets objects with no DoInteraction handler sit in the list
			// without errors.
			c.BroadcastMessage( "DoInteraction", SendMessageOptions.DontRequireReceiver );
		}
	}

	#endregion


	#region trigger detection
	public void OnCollisionEnter( Collision col ) 
	{
		// Collisions are routed to the trigger handlers so solid and trigger colliders both
		// register.
		OnTriggerEnter( col.collider );	
	}

	public void OnCollisionExit( Collision col )
	{
		OnTriggerExit( col.collider );
	}

	public void OnTriggerEnter( Collider other )
	{
		contains.Add( other.gameObject );

		contains.RemoveAll( m => m == null );
	}

	public void OnTriggerExit( Collider other )
	{
		contains.RemoveAll( m => m == null );

		contains.Remove( other.gameObject );
	}
	#endregion

}
