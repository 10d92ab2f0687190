/*
 * Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
 * Transform, with Unity's null for destroyed objects, SendMessage and coroutines. The frame loop
 * that drives them is in Engine.cs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class SerializeField : Attribute { }
	[AttributeUsage( AttributeTargets.Field )]
	public class HideInInspector : Attribute { }
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent( Type type ) { this.type = type; }
	}
	[AttributeUsage( AttributeTargets.Class )]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu( string menuName ) { }
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		public float seconds;
		public WaitForSeconds( float seconds ) { this.seconds = seconds; }
	}

	public class Object
	{
		static int nextId = 1;
		int id = nextId++;
		internal bool destroyed;

		public virtual string name { get; set; }
		public int GetInstanceID() { return id; }

		public static bool operator ==( Object a, Object b )
		{
			bool aNull = ReferenceEquals( a, null ) || a.destroyed;
			bool bNull = ReferenceEquals( b, null ) || b.destroyed;
			if( aNull || bNull )
			{
				return aNull && bNull;
			}
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return o != null; }
		public override bool Equals( object o ) { return ReferenceEquals( this, o ); }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// ToString gives the bare name here, while Unity's Object.ToString also appends the type
		/// in brackets.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			var go = original as GameObject ?? ( (Component)original ).gameObject;
			var clone = Engine.Clone( go );
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.AwakeClone( clone );
			return original is GameObject ? clone : (Object)clone.GetComponent( original.GetType() );
		}

		public static void Destroy( Object obj )
		{
			var go = obj as GameObject;
			var component = obj as Component;
			if( go != null )
			{
				Engine.destroyQueue.Add( go );
			}
			else if( component != null )
			{
				Engine.DestroyComponent( component );
			}
			else if( obj != null )
			{
				// An asset such as a Material: gone at once.
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad( Object obj )
		{
			var go = obj as GameObject ?? ( (Component)obj ).gameObject;
			// This stub marks the root of the hierarchy, so a child passed in keeps its whole
			// tree. Unity applies DontDestroyOnLoad only to root objects and warns when given a
			// child.
			go.transform.Root.gameObject.keepOnLoad = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool asset;
		internal bool keepOnLoad;

		public string tag = "Untagged";
		public int layer;

		public GameObject( string name )
		{
			this.name = name;
			components.Add( new Transform { gameObject = this } );
			Engine.objects.Add( this );
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal bool IsAsset { get { return transform.Root.gameObject.asset; } }
		// Active, and in the running scene rather than in a prefab.
		internal bool InScene { get { return activeInHierarchy && !IsAsset; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		public void SetActiveRecursively( bool state )
		{
			var all = GetComponentsInChildren<Transform>( true ).Select( t => t.gameObject ).ToList();
			var was = all.ToDictionary( g => g, g => g.activeInHierarchy );
			foreach( var g in all )
			{
				g.activeSelf = state;
			}
			foreach( var g in all )
			{
				if( was[g] == g.activeInHierarchy || g.IsAsset )
				{
					continue;
				}
				foreach( var b in g.components.OfType<MonoBehaviour>().ToList() )
				{
					if( !b.awoken )
					{
						continue;
					}
					if( !state )
					{
						b.StopAllCoroutines();
					}
					if( b.enabled )
					{
						Engine.Call( b, state ? "OnEnable" : "OnDisable" );
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof( T ) ); }

		public Component AddComponent( Type type )
		{
			foreach( RequireComponent r in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
			{
				if( GetComponent( r.type ) == null )
				{
					AddComponent( r.type );
				}
			}
			var c = (Component)Activator.CreateInstance( type, true );
			c.gameObject = this;
			Engine.FillDefaults( c );
			components.Add( c );
			if( c is MonoBehaviour )
			{
				Engine.awakeQueue.Add( (MonoBehaviour)c );
			}
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent( typeof( T ) ); }

		public Component GetComponent( Type type )
		{
			return components.FirstOrDefault( c => type.IsInstanceOfType( c ) && !c.destroyed );
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>( false ); }

		public T[] GetComponentsInChildren<T>( bool includeInactive ) where T : Component
		{
			var result = new List<T>();
			if( includeInactive || activeInHierarchy )
			{
				result.AddRange( components.OfType<T>().Where( c => !c.destroyed ) );
				foreach( var child in transform.children )
				{
					result.AddRange( child.gameObject.GetComponentsInChildren<T>( includeInactive ) );
				}
			}
			return result.ToArray();
		}

		public void SendMessage( string methodName ) { SendMessage( methodName, null, SendMessageOptions.RequireReceiver ); }
		public void SendMessage( string methodName, object value ) { SendMessage( methodName, value, SendMessageOptions.RequireReceiver ); }
		public void SendMessage( string methodName, SendMessageOptions options ) { SendMessage( methodName, null, options ); }

		public void SendMessage( string methodName, object value, SendMessageOptions options )
		{
			if( !Engine.Send( this, methodName, value ) && options == SendMessageOptions.RequireReceiver )
			{
				Debug.LogError( "SendMessage " + methodName + " has no receiver!" );
			}
		}

		public void BroadcastMessage( string methodName ) { BroadcastMessage( methodName, null, SendMessageOptions.RequireReceiver ); }
		public void BroadcastMessage( string methodName, object value ) { BroadcastMessage( methodName, value, SendMessageOptions.RequireReceiver ); }
		public void BroadcastMessage( string methodName, SendMessageOptions options ) { BroadcastMessage( methodName, null, options ); }

		public void BroadcastMessage( string methodName, object value, SendMessageOptions options )
		{
			bool received = false;
			foreach( var t in GetComponentsInChildren<Transform>() )
			{
				received |= Engine.Send( t.gameObject, methodName, value );
			}
			if( !received && options == SendMessageOptions.RequireReceiver )
			{
				Debug.LogError( "BroadcastMessage " + methodName + " has no receiver!" );
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage( string methodName, object value ) { gameObject.SendMessage( methodName, value ); }
		public void SendMessage( string methodName, SendMessageOptions options ) { gameObject.SendMessage( methodName, options ); }
		public void SendMessage( string methodName, object value, SendMessageOptions options ) { gameObject.SendMessage( methodName, value, options ); }
		public void BroadcastMessage( string methodName, object value ) { gameObject.BroadcastMessage( methodName, value ); }
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool isEnabled = true;
		internal bool awoken;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if( isEnabled == value )
				{
					return;
				}
				isEnabled = value;
				if( awoken && gameObject.activeInHierarchy && this is MonoBehaviour )
				{
					Engine.Call( this, value ? "OnEnable" : "OnDisable" );
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine
		{
			public IEnumerator body;
			public float resumeAt;
			public int frame;
		}

		internal List<Routine> routines = new List<Routine>();
		internal bool started;

		public Coroutine StartCoroutine( IEnumerator routine )
		{
			var r = new Routine { body = routine };
			routines.Add( r );
			Step( r );
			// The returned Coroutine is not tied to the routine, so yielding it from another
			// routine does not wait for it to end as it would in Unity.
			return new Coroutine();
		}

		public void StopAllCoroutines()
		{
			routines.Clear();
		}

		// Runs the routine to its next yield; a WaitForSeconds sets when it may go on.
		internal void Step( Routine r )
		{
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch( Exception e )
			{
				Debug.LogException( e );
				more = false;
			}
			if( !more )
			{
				routines.Remove( r );
				return;
			}
			var wait = r.body.Current as WaitForSeconds;
			// Any yielded value but WaitForSeconds, including null or a Coroutine, resumes on a
			// later frame, since ResumeCoroutines needs a newer frameCount. In Unity, yielding a
			// Coroutine waits until that routine finishes.
			r.resumeAt = wait == null ? Time.time : Time.time + wait.seconds;
			r.frame = Engine.frameCount;
		}

		internal void ResumeCoroutines()
		{
			foreach( var r in routines.ToList() )
			{
				if( routines.Contains( r ) && Engine.frameCount > r.frame && Time.time >= r.resumeAt - 1e-5f )
				{
					Step( r );
				}
			}
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		[SerializeField]
		internal Vector3 localPosition;
		[SerializeField]
		internal Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = Vector3.one;

		public new Transform transform { get { return this; } }

		internal Transform Root { get { return parentTransform == null ? this : parentTransform.Root; } }

		public Vector3 position
		{
			// World position and rotation here ignore every parent's localScale, unlike Unity,
			// where a scaled parent also scales the child's offset. A child at local (1,0,0) under
			// a parent scaled by 2 sits 1 unit away here and 2 in Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse( parentTransform.rotation ) * ( value - parentTransform.position ); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse( parentTransform.rotation ) * value; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var p = position;
				var r = rotation;
				if( parentTransform != null )
				{
					parentTransform.children.Remove( this );
				}
				parentTransform = value;
				if( value != null )
				{
					value.children.Add( this );
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void LookAt( Vector3 worldPosition )
		{
			rotation = Quaternion.LookRotation( worldPosition - position );
		}
	}
}
