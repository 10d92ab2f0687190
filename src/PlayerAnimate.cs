/*
 * Turns the object smoothly toward the last movement direction it was given.
 */
using UnityEngine;

public class PlayerAnimate : MonoBehaviour 
{
	private Quaternion desiredRot;
	[SerializeField] private float turnRate = 1.0f;

	public void Start()
	{
		desiredRot = transform.rotation;
	}

	public void SetMoveDir( Vector3 dir )
	{
		// A zero vector is ignored, so the object keeps its last heading when standing still.
		if( dir.sqrMagnitude > 0 )
			desiredRot = Quaternion.LookRotation(dir);
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// Each frame closes a fraction deltaTime * turnRate of the remaining angle, so turning
		// eases out.
		transform.rotation = Quaternion.Lerp( transform.rotation, desiredRot, Time.deltaTime * turnRate );
	}
}
