/*
 * Treats the object's transform as a plane, with its position a point on the plane and its forward
 * axis the normal; localScale only sizes the gizmo. GetIntersect solves the ray against this
 * plane.
 */
using UnityEngine;

public class MathPlane : MonoBehaviour
{
	void OnDrawGizmos()
	{
		var normal = transform.forward * transform.localScale.z;
		var h1 = transform.up * transform.localScale.y;
		var w1 = transform.right * transform.localScale.x;
		var pos = transform.position;

		// Each corner is offset by the full scale on each side, so the outline is 2·scale.x wide
		// and 2·scale.y tall.
		var corners = new Vector3[]
		{
			pos + h1 - w1,
			pos + h1 + w1,
			pos - h1 + w1,
			pos - h1 - w1
		};

		for( int i = 0; i < corners.Length; i++ )
		{
			Gizmos.DrawLine( corners[i], corners[(i + 1) % corners.Length] );
		}

		Gizmos.color = Color.green;
		Gizmos.DrawLine( pos, pos + transform.up * transform.localScale.z );
		Gizmos.color = Color.red;
		Gizmos.DrawLine( pos, pos + transform.right * transform.localScale.z );
		Gizmos.color = Color.blue;
		Gizmos.DrawLine( pos, pos + normal );
	}

	public bool GetIntersect( Ray ray, out Vector3 intersect )
	{
		var planePos = transform.position;
		var planeNormal = transform.forward;

		var p0 = ray.origin;
		var v = ray.direction;

		// Solves n·(p0 + t·v) = n·planePos for t. A ray is accepted only if it points against the
		// normal (td < 0). Example: plane at the origin with normal +z, ray from (0,0,5) along
		// (0,0,-1): tn = -5, td = -1, t = 5, and the hit is at the origin.
		var d0 = Vector3.Dot( -1.0f * planePos, planeNormal );
		var tn = -d0 - Vector3.Dot( p0, planeNormal );
		var td = Vector3.Dot( v, planeNormal );

		if( td >= 0 )
		{
			intersect = Vector3.zero;
			return false;
		}

		var t = tn / td;

		intersect = t * v + p0;

		return true;
	}
}
