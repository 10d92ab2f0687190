/*
 * Stand-in for Unity's physics: axis-aligned box colliders, rigidbodies moved by their velocity
 * with no gravity, trigger and collision events, and ray and sphere casts against the boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Impulse,
		VelocityChange
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int( LayerMask mask ) { return mask.value; }
		public static implicit operator LayerMask( int value ) { return new LayerMask { value = value }; }
	}

	public class Collider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;

		internal Vector3 Min { get { return Centre - Extents; } }
		internal Vector3 Max { get { return Centre + Extents; } }
		Vector3 Centre { get { return transform.position + center; } }
		Vector3 Extents
		{
			// Boxes stay axis-aligned: the extents use only this object's localScale and ignore
			// its rotation and any parent's scale, whereas Unity's BoxCollider turns and scales
			// with the whole hierarchy.
			get { var s = transform.localScale; return new Vector3( size.x * s.x, size.y * s.y, size.z * s.z ) * 0.5f; }
		}

		internal bool Live { get { return enabled && !destroyed && gameObject.InScene; } }

		// The rigidbody on this object or the nearest parent.
		internal Rigidbody Body
		{
			get
			{
				for( var t = transform; t != null; t = t.parent )
				{
					var r = t.GetComponent<Rigidbody>();
					if( r != null )
					{
						return r;
					}
				}
				return null;
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		internal Vector3 acceleration;

		public void AddForce( Vector3 force, ForceMode mode = ForceMode.Force )
		{
			switch( mode )
			{
				case ForceMode.Force: acceleration += force / mass; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		// The transform of the rigidbody that the collider belongs to, when it has one.
		public Transform transform { get { return collider == null ? null : ( collider.Body != null ? collider.Body.transform : collider.transform ); } }
	}

	public static class Physics
	{
		internal static HashSet<Tuple<Collider, Collider, bool>> contacts = new HashSet<Tuple<Collider, Collider, bool>>();

		internal static void Step( float dt )
		{
			foreach( var body in Engine.objects.Where( g => g.InScene ).Select( g => g.GetComponent<Rigidbody>() ).Where( r => r != null ).ToList() )
			{
				// Velocity changes only through AddForce, and no gravity acts, unlike a Unity
				// rigidbody with useGravity on, which is its default.
				body.velocity += body.acceleration * dt;
				body.acceleration = Vector3.zero;
				body.transform.position += body.velocity * dt;
			}

			var colliders = LiveColliders();
			var now = new HashSet<Tuple<Collider, Collider, bool>>();
			for( int i = 0; i < colliders.Count; i++ )
			{
				for( int j = i + 1; j < colliders.Count; j++ )
				{
					var a = colliders[i];
					var b = colliders[j];
					var bodyA = a.Body;
					var bodyB = b.Body;
					if( ( bodyA == null && bodyB == null ) || bodyA == bodyB || !a.Live || !b.Live )
					{
						continue;
					}
					Vector3 normal;
					float depth;
					if( !Touching( a, b, out normal, out depth ) )
					{
						continue;
					}
					var pair = Tuple.Create( a, b, a.isTrigger || b.isTrigger );
					now.Add( pair );
					bool entered = !contacts.Contains( pair );
					if( pair.Item3 )
					{
						var message = entered ? "OnTriggerEnter" : "OnTriggerStay";
						Engine.Send( a.gameObject, message, b );
						Engine.Send( b.gameObject, message, a );
						continue;
					}
					Separate( bodyA, bodyB, normal, depth );
					// Solid contacts send only Enter and Exit messages, while Unity also sends
					// OnCollisionStay on each physics step as they touch.
					if( entered )
					{
						Engine.Send( a.gameObject, "OnCollisionEnter", Hit( b, normal ) );
						Engine.Send( b.gameObject, "OnCollisionEnter", Hit( a, -normal ) );
					}
				}
			}
			foreach( var pair in contacts.Where( p => !now.Contains( p ) ).ToList() )
			{
				if( pair.Item3 )
				{
					Engine.Send( pair.Item1.gameObject, "OnTriggerExit", pair.Item2 );
					Engine.Send( pair.Item2.gameObject, "OnTriggerExit", pair.Item1 );
				}
				else
				{
					Engine.Send( pair.Item1.gameObject, "OnCollisionExit", Hit( pair.Item2, Vector3.zero ) );
					Engine.Send( pair.Item2.gameObject, "OnCollisionExit", Hit( pair.Item1, Vector3.zero ) );
				}
			}
			contacts = now;
		}

		static List<Collider> LiveColliders()
		{
			return Engine.objects.SelectMany( g => g.components.OfType<Collider>() ).Where( c => c.Live ).ToList();
		}

		static Collision Hit( Collider other, Vector3 normal )
		{
			return new Collision { gameObject = other.gameObject, collider = other, contacts = new[] { new ContactPoint { normal = normal } } };
		}

		// Overlapping or touching; the unit normal points from b toward a along the axis of least
		// overlap, and depth is that overlap.
		static bool Touching( Collider a, Collider b, out Vector3 normal, out float depth )
		{
			normal = Vector3.zero;
			depth = 0;
			Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
			float best = float.MaxValue;
			for( int axis = 0; axis < 3; axis++ )
			{
				float overlap = Math.Min( Get( aMax, axis ), Get( bMax, axis ) ) - Math.Max( Get( aMin, axis ), Get( bMin, axis ) );
				if( overlap < -1e-4f )
				{
					return false;
				}
				if( overlap < best )
				{
					best = overlap;
					float side = Get( aMin, axis ) + Get( aMax, axis ) >= Get( bMin, axis ) + Get( bMax, axis ) ? 1 : -1;
					normal = Vector3.zero;
					Set( ref normal, axis, side );
					depth = Math.Max( overlap, 0 );
				}
			}
			return true;
		}

		// Pushes the rigidbody sides out by depth along the unit normal dir and stops their motion into each other.
		static void Separate( Rigidbody bodyA, Rigidbody bodyB, Vector3 dir, float depth )
		{
			// The overlap is split evenly between two bodies whatever their masses, where Unity's
			// solver weighs the push by mass.
			float share = bodyA != null && bodyB != null ? 0.5f : 1f;
			Push( bodyA, dir, depth * share );
			Push( bodyB, -dir, depth * share );
		}

		// Moves body by distance along the unit vector dir and takes away its velocity against dir.
		static void Push( Rigidbody body, Vector3 dir, float distance )
		{
			if( body == null )
			{
				return;
			}
			body.transform.position += dir * distance;
			var into = Vector3.Dot( body.velocity, dir );
			if( into < 0 )
			{
				body.velocity -= dir * into;
			}
		}

		static float Get( Vector3 v, int axis ) { return axis == 0 ? v.x : ( axis == 1 ? v.y : v.z ); }

		static void Set( ref Vector3 v, int axis, float value )
		{
			if( axis == 0 ) v.x = value;
			else if( axis == 1 ) v.y = value;
			else v.z = value;
		}

		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hit )
		{
			return Cast( origin, 0, direction, out hit, float.PositiveInfinity, -1 );
		}

		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask )
		{
			return Cast( origin, 0, direction, out hit, maxDistance, layerMask );
		}

		public static bool SphereCast( Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask )
		{
			return Cast( origin, radius, direction, out hit, maxDistance, layerMask );
		}

		// The nearest box, grown by radius, that the ray enters within maxDistance; none it starts inside.
		static bool Cast( Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask )
		{
			hit = new RaycastHit();
			var dir = direction.normalized;
			float nearest = maxDistance;
			var grow = new Vector3( radius, radius, radius );
			foreach( var c in LiveColliders() )
			{
				if( ( layerMask & ( 1 << c.gameObject.layer ) ) == 0 )
				{
					continue;
				}
				Vector3 min = c.Min - grow, max = c.Max + grow;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				bool inside = true;
				bool missed = false;
				for( int axis = 0; axis < 3 && !missed; axis++ )
				{
					float o = Get( origin, axis ), d = Get( dir, axis ), lo = Get( min, axis ), hi = Get( max, axis );
					inside &= o > lo && o < hi;
					if( Math.Abs( d ) < 1e-8f )
					{
						missed = o < lo || o > hi;
						continue;
					}
					float t1 = ( lo - o ) / d, t2 = ( hi - o ) / d;
					enter = Math.Max( enter, Math.Min( t1, t2 ) );
					exit = Math.Min( exit, Math.Max( t1, t2 ) );
				}
				if( missed || inside || enter > exit || enter < 0 || enter > nearest )
				{
					continue;
				}
				nearest = enter;
				hit = new RaycastHit { collider = c };
			}
			return hit.collider != null;
		}
	}
}
