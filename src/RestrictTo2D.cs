/*
 * Each physics step moves the object back to the z depth it had at Awake and, when lockRotation is
 * set, keeps it facing +z, which keeps it in the XY plane.
 */
using UnityEngine;

public class RestrictTo2D : MonoBehaviour
{
	public bool lockRotation = true;

	private float depth;

	public void Awake()
	{
		depth = transform.position.z;
	}

	public void FixedUpdate()
	{
		var diff = transform.position.z - depth;
		if( Mathf.Abs( diff ) > float.Epsilon )
		{
			transform.position += new Vector3( 0.0f, 0.0f, -diff );
		}

		if( lockRotation )
		{
			// With forward set to +z and up taken from the current rotation, only the spin about z
			// is kept.
			transform.rotation = Quaternion.LookRotation( Vector3.forward, transform.up );
		}
	}
}
