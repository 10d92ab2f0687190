/*
 * Stand-in for Unity's math types (Mathf, Vector2, Vector3, Quaternion, Color, Ray, Random):
 * only the members the scripts use, in their plainest form.
 */
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Epsilon = float.Epsilon;
		public static float Abs( float f ) { return Math.Abs( f ); }
		public static float Sqrt( float f ) { return (float)Math.Sqrt( f ); }
		public static float Clamp( float v, float min, float max ) { return v < min ? min : ( v > max ? max : v ); }
		public static int Clamp( int v, int min, int max ) { return v < min ? min : ( v > max ? max : v ); }
		public static float Clamp01( float v ) { return Clamp( v, 0f, 1f ); }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2( float x, float y ) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt( sqrMagnitude ); } }
		public Vector3 normalized { get { var m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize() { this = normalized; }

		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }
		public static float Distance( Vector3 a, Vector3 b ) { return ( a - b ).magnitude; }
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { t = Mathf.Clamp01( t ); return a + ( b - a ) * t; }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
		public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).sqrMagnitude < 1e-10f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		/// <summary>
		/// Equals uses the tolerant == here, while Unity's Vector3.Equals compares the three
		/// components exactly.
		/// </summary>
		public override bool Equals( object o ) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return string.Format( System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z ); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		public static Quaternion LookRotation( Vector3 forward ) { return LookRotation( forward, Vector3.up ); }

		public static Quaternion LookRotation( Vector3 forward, Vector3 up )
		{
			var f = forward.normalized;
			// A zero forward gives identity quietly here; Unity also returns identity but logs
			// that the look rotation viewing vector is zero.
			if( f.sqrMagnitude == 0 )
			{
				return identity;
			}
			var r = Vector3.Cross( up, f ).normalized;
			if( r.sqrMagnitude == 0 )
			{
				r = Vector3.Cross( Mathf.Abs( f.x ) < 0.9f ? Vector3.right : Vector3.forward, f ).normalized;
				r = Vector3.Cross( f, r );
			}
			var u = Vector3.Cross( f, r );
			// The rotation matrix has columns r, u, f.
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if( trace > 0 )
			{
				float s = Mathf.Sqrt( trace + 1 ) * 2;
				q = new Quaternion( ( m21 - m12 ) / s, ( m02 - m20 ) / s, ( m10 - m01 ) / s, 0.25f * s );
			}
			else if( m00 > m11 && m00 > m22 )
			{
				float s = Mathf.Sqrt( 1 + m00 - m11 - m22 ) * 2;
				q = new Quaternion( 0.25f * s, ( m01 + m10 ) / s, ( m02 + m20 ) / s, ( m21 - m12 ) / s );
			}
			else if( m11 > m22 )
			{
				float s = Mathf.Sqrt( 1 + m11 - m00 - m22 ) * 2;
				q = new Quaternion( ( m01 + m10 ) / s, 0.25f * s, ( m12 + m21 ) / s, ( m02 - m20 ) / s );
			}
			else
			{
				float s = Mathf.Sqrt( 1 + m22 - m00 - m11 ) * 2;
				q = new Quaternion( ( m02 + m20 ) / s, ( m12 + m21 ) / s, 0.25f * s, ( m10 - m01 ) / s );
			}
			return q.Normalized();
		}

		Quaternion Normalized()
		{
			float m = Mathf.Sqrt( x * x + y * y + z * z + w * w );
			return m < 1e-6f ? identity : new Quaternion( x / m, y / m, z / m, w / m );
		}

		public static Quaternion Inverse( Quaternion q ) { return new Quaternion( -q.x, -q.y, -q.z, q.w ); }

		public static Quaternion Lerp( Quaternion a, Quaternion b, float t )
		{
			t = Mathf.Clamp01( t );
			if( a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 )
			{
				b = new Quaternion( -b.x, -b.y, -b.z, -b.w );
			}
			return new Quaternion( a.x + ( b.x - a.x ) * t, a.y + ( b.y - a.y ) * t, a.z + ( b.z - a.z ) * t, a.w + ( b.w - a.w ) * t ).Normalized();
		}

		public static Quaternion Slerp( Quaternion a, Quaternion b, float t )
		{
			t = Mathf.Clamp01( t );
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if( dot < 0 )
			{
				b = new Quaternion( -b.x, -b.y, -b.z, -b.w );
				dot = -dot;
			}
			if( dot > 0.9995f )
			{
				return Lerp( a, b, t );
			}
			double theta = Math.Acos( dot );
			float wa = (float)( Math.Sin( ( 1 - t ) * theta ) / Math.Sin( theta ) );
			float wb = (float)( Math.Sin( t * theta ) / Math.Sin( theta ) );
			return new Quaternion( a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb ).Normalized();
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			var u = new Vector3( q.x, q.y, q.z );
			var t = 2 * Vector3.Cross( u, v );
			return v + q.w * t + Vector3.Cross( u, t );
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color( float r, float g, float b, float a = 1 ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color( 1, 0, 0 ); } }
		public static Color green { get { return new Color( 0, 1, 0 ); } }
		public static Color blue { get { return new Color( 0, 0, 1 ); } }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray( Vector3 origin, Vector3 direction ) { this.origin = origin; this.direction = direction.normalized; }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static int Range( int min, int max ) { return max <= min ? min : generator.Next( min, max ); }
		/// <summary>
		/// Because NextDouble stays below 1, max itself never comes out here, while Unity's float
		/// Range can return max.
		/// </summary>
		public static float Range( float min, float max ) { return min + (float)generator.NextDouble() * ( max - min ); }
	}
}
