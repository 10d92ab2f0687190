/*
 * Each physics step, this first caps the rigidbody's speed at maxSpeed, then steers toward
 * whichever of the two assigned players is nearer. It pushes with a walking force along the
 * horizontal direction to that player, or it brakes when that direction has no horizontal part.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class BadgerBehaviour : MonoBehaviour {	
	
	#region Editor assigned variables
	
	[SerializeField]
	private float maxSpeed;
	[SerializeField]
	private float maxWalkAccel;
	[SerializeField]
	private float idleDecel;
	[SerializeField]
	private float minSpeedStop;
	
	[SerializeField]
	private PlayerMove playerOne;
	[SerializeField]
	private PlayerMove playerTwo;
	
	#endregion
	
	#region Monobehaviour electric boogaloo
	
	public void FixedUpdate()
	{
		float mySpeed = rigidbody.velocity.magnitude;
		Vector3 myDirection = rigidbody.velocity/mySpeed;
		
		if (mySpeed > maxSpeed)
		{
			// The change applied is the capped velocity minus the current velocity, so the speed
			// becomes exactly maxSpeed and the heading stays the same.
			rigidbody.AddForce(myDirection*maxSpeed-rigidbody.velocity, ForceMode.VelocityChange);
		}
		
		float distanceToPlayerOne = Vector3.Distance(transform.position, playerOne.transform.position);
		float distanceToPlayerTwo = Vector3.Distance(transform.position, playerTwo.transform.position);
		
		Vector3 direction;
		// When the two distances are equal, player two is chosen.
		if (distanceToPlayerOne < distanceToPlayerTwo)
		{
			direction = playerOne.transform.position - transform.position;
		}
		else
		{
			direction = playerTwo.transform.position - transform.position;
		}
		direction.Normalize();
		float horiz = direction.x;
		float vert = direction.z;
		
		// Both components fall under epsilon only when the offset has no horizontal part, for
		// example when the badger stands on the player's spot.
		if (Mathf.Abs(horiz) < float.Epsilon && Mathf.Abs(vert) < float.Epsilon)
		{
			if (mySpeed > minSpeedStop)
			{
				// Above minSpeedStop the badger brakes gradually with idleDecel; at or below it,
				// the next branch cancels the remaining velocity in one step.
				rigidbody.AddForce(-myDirection*idleDecel);
			}
			else if (mySpeed > 0)
			{
				rigidbody.AddForce(-rigidbody.velocity, ForceMode.VelocityChange);
			}
		}
		else
		{
			// Because the direction is unit length, the force is at most maxWalkAccel/√2 (about
			// 0.707 × maxWalkAccel), and less when the direction has a y part.
			Vector3 walkAccel = maxWalkAccel/Mathf.Sqrt(2)*(horiz*Vector3.right + vert*Vector3.forward);
			
			rigidbody.AddForce(walkAccel);
		}
	}
	
	#endregion
}
