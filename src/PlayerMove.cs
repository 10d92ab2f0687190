/*
 * Moves the rigidbody each physics step from the stored input, caps speed and brakes when idle.
 */
using UnityEngine;

[RequireComponent( typeof(Rigidbody) )]
public class PlayerMove : MonoBehaviour 
{
	[SerializeField] float maxSpeed;
	[SerializeField] float maxWalkAccel;
	[SerializeField] float idleDecel;
	[SerializeField] float minSpeedStop;

	Vector2 inputDir = Vector2.zero;

	public void ApplyInput( PlayerInputData data )
	{
		inputDir = data.movement;
	}

	public void FixedUpdate()
	{
		float currSpeed = rigidbody.velocity.magnitude;
		Vector3 currDir = rigidbody.velocity / currSpeed;
		if( currSpeed > maxSpeed )
		{
			// A velocity change of dir*max minus velocity sets speed to exactly maxSpeed: speed 8
			// with max 5 removes 3 along the heading.
			rigidbody.AddForce( currDir * maxSpeed - rigidbody.velocity, ForceMode.VelocityChange );
		}

		if( Mathf.Abs( inputDir.x ) < Mathf.Epsilon && Mathf.Abs( inputDir.y ) < Mathf.Epsilon )
		{
			// No input case
			if( currSpeed > minSpeedStop )
			{
				rigidbody.AddForce( -currDir * idleDecel );
			}
			else
			{
				// Below minSpeedStop the remaining velocity is cancelled outright, so the player
				// stops instead of creeping.
				rigidbody.AddForce( -rigidbody.velocity, ForceMode.VelocityChange );
			}
		}
		else
		{
			// Full diagonal input (1,1) has length √2, giving force maxWalkAccel; one axis alone
			// gives about 0.707 times that.
			Vector3 move = maxWalkAccel/Mathf.Sqrt(2) * ( inputDir.x * Vector3.right + inputDir.y * Vector3.forward );

			rigidbody.AddForce( move );

			SendMessage( "SetMoveDir", move );
		}

	}
}
