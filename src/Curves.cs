/*
 * Static helpers that evaluate cubic curves at parameter t: a Hermite segment from p0 to p1 with
 * tangents m0 and m1, its derivative, and a Catmull-Rom segment.
 */
using UnityEngine;

public class Curves
{
	public static Vector3 Hermite(Vector3 p0, Vector3 m0, Vector3 p1, Vector3 m1, float t)
	{
		var tSquared = t * t;
		var tCubed = tSquared * t;

		// At t=0 the weights are 1,0,0,0, which gives p0; at t=1 the result is p1.
		return p0 * ( 2 * tCubed - 3 * tSquared + 1 ) + m0 * ( tCubed - 2 * tSquared + t ) + p1 * ( -2 * tCubed + 3 * tSquared ) + m1 * ( tCubed - tSquared );
	}

	public static Vector3 HermiteTangent( Vector3 p0, Vector3 m0, Vector3 p1, Vector3 m1, float t)
	{
		var tSquared = t * t;

		// The derivative of the Hermite basis: it gives m0 at t=0 and m1 at t=1.
		return p0 * ( 6 * tSquared - 6 * t ) + m0 * ( 3 * tSquared - 4 * t + 1 ) + p1 * ( -6 * tSquared + 6 * t ) + m1 * ( 3 * tSquared - 2 * t );
	}

	// Catmull-Rom interpolation
	public static Vector3 CatmullRom( Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t )
	{
		var tSquared = t * t;
		var tCubed = tSquared * t;

		// At t=0 this gives p1 and at t=1 it gives p2, so p0 and p3 only shape the tangents.
		return 0.5f * ( ( 2.0f * p1 ) + ( -p0 + p2 ) * t + ( 2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3 ) * tSquared + ( -p0 + 3.0f * p1 - 3.0f * p2 + p3 ) * tCubed );
	}
}
