/*
 * Drives a rigidbody badger in one of two modes each physics step. While it has a target or an
 * enemy, or while a forward ray hits a Player-tagged object, it accelerates toward targetPosition.
 * Otherwise Roam casts rays along the four horizontal world axes, takes the farthest hit object as
 * the next target and turns to face it. A charge ends once one more step at the current speed
 * would overshoot the target.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ChargingBadger : MonoBehaviour {	

	/****************
	 * Charging badger's method of roaming is a greedy algorithm: it heads for the farthest hit
	 * among four directions.
	 */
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
	
	/// <summary>
	/// Roam, LineOfSight and ChargeTarget all share targetPosition. hasTarget is set by either Roam
	/// or a sighting, hasEnemy only by a sighting, and ChargeTarget clears both together.
	/// </summary>
	private Vector3 targetPosition;
	private bool hasTarget;
	private bool hasEnemy;
	#endregion
	
	#region Monobehaviour electric boogaloo
	
	private void FixedUpdate()
	{
		// LineOfSight runs only when hasEnemy is false. When it succeeds, it also retargets the
		// badger, even in the middle of a charge toward a roam target.
		if (hasEnemy || LineOfSight(playerOne) || hasTarget)
		{
			ChargeTarget();
		}
		else
		{
			Roam();
		}
	}
	
	#endregion
	
	private void Roam()
	{
		// The length of these vectors does not limit range: Raycast with no maximum distance is
		// unlimited.
		Vector3[] directions = new Vector3[4]{Vector3.forward * 100, - Vector3.forward * 100, -Vector3.right * 100, Vector3.right * 100};
		RaycastHit hit;
		
		float maxHitDistance = -1;
		Transform maxTransform = null;
		
		foreach (Vector3 dir in directions)
		{
			 if (Physics.Raycast (transform.position, dir, out hit))
			{
				// Distance is measured to the hit object's origin, not to the hit point, so a
				// large object whose centre is far away can win over a nearer surface.
				float hitDistance = Vector3.Distance(transform.position, hit.transform.position);
				
				if (hitDistance > maxHitDistance)
				{
					maxHitDistance = hitDistance;
					maxTransform = hit.transform;
				}
			}
		}
		
		if (maxTransform != null)
		{
			targetPosition = maxTransform.position;
			// Flattening the target's height keeps LookAt turning only around the vertical axis.
			targetPosition.y = transform.position.y;
			transform.LookAt(targetPosition);
			hasTarget = true;
		}
	}
	
	private void ChargeTarget()
	{
		float mySpeed = rigidbody.velocity.magnitude;
		Vector3 myDirection = rigidbody.velocity/mySpeed;
		
		if (mySpeed > maxSpeed)
		{
			rigidbody.AddForce(myDirection*maxSpeed-rigidbody.velocity, ForceMode.VelocityChange);
		}

		Vector3 direction = targetPosition - transform.position;
		direction.Normalize();
		
		float distanceToTarget = Vector3.Distance(transform.position, targetPosition);
		// The current speed is used as one step's length. At 10 units away and speed 5, the step
		// leaves 5 units and the charge continues; at 2 units away, the step ends 3 units past, so
		// the charge is cleared.
		float distanceToTargetAfterAMove = Vector3.Distance(transform.position + direction * mySpeed, targetPosition);
		
		if (distanceToTarget < distanceToTargetAfterAMove)
		{
			hasTarget = false;
			hasEnemy = false;
		}
		
		float horiz = direction.x;
		float vert = direction.z;
		
		// Direction is zero only on the exact target spot or directly above or below it; there,
		// the badger only brakes while above minSpeedStop.
		if (Mathf.Abs(horiz) < float.Epsilon && Mathf.Abs(vert) < float.Epsilon)
		{
			if (mySpeed > minSpeedStop)
			{
				rigidbody.AddForce(-myDirection*idleDecel);
			}
		}
		else
		{
			Vector3 walkAccel = maxWalkAccel/Mathf.Sqrt(2)*(horiz*Vector3.right + vert*Vector3.forward);
			
			rigidbody.AddForce(walkAccel);
		}
		
	}
	
	private bool LineOfSight (PlayerMove player)
	{
		if (player == null)
		{
			return false;
		}
		RaycastHit hitPoint;
		// The ray follows the badger's own facing; the player argument is used only for the null
		// check, and any Player-tagged object counts.
		if (Physics.Raycast (transform.position, transform.forward * 100, out hitPoint) && hitPoint.transform.tag == "Player")
		{
			targetPosition = hitPoint.transform.position;
			transform.LookAt(targetPosition);
			hasTarget = true;
			hasEnemy = true;
			return true;
		}
		return false;
	}
}
