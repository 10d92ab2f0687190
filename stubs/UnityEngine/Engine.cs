/*
 * Stand-in host for the Unity engine: the frame loop, object lifetimes, serialized fields, clones,
 * messages and level loading of shared/standin.md, plus the host API (Frame, Reset, Set, Prefab,
 * Levels) that the example and the tests use in place of the editor and the scene files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> Levels = new Dictionary<string, Action>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		internal static string pendingLevel;
		internal static int frameCount;
		static float fixedTimeGathered;

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static GameObject Prefab( string name )
		{
			return new GameObject( name ) { asset = true };
		}

		public static void Set( Object target, string field, object value )
		{
			for( var t = target.GetType(); t != null; t = t.BaseType )
			{
				var f = t.GetField( field, Members );
				if( f != null )
				{
					if( value is IConvertible && f.FieldType.IsPrimitive )
					{
						value = Convert.ChangeType( value, f.FieldType );
					}
					f.SetValue( target, value );
					return;
				}
			}
			throw new ArgumentException( "No field " + field + " on " + target.GetType().Name );
		}

		public static void Reset()
		{
			foreach( var go in objects.ToList() )
			{
				DestroyNow( go );
			}
			objects.Clear();
			awakeQueue.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			fixedTimeGathered = 0;
			Time.Reset();
			Input.Reset();
			Physics.contacts.Clear();
			Application.loadedLevelName = "";
		}

		public static void Frame( int count = 1 )
		{
			for( int i = 0; i < count; i++ )
			{
				RunFrame();
			}
		}

		static void RunFrame()
		{
			frameCount++;
			Input.BeginFrame();

			// Awake and OnEnable come only through Awaken, either here at the start of a frame or
			// from AwakeClone, while Unity runs them as soon as the component or instance is made.
			foreach( var b in awakeQueue.ToList() )
			{
				if( b.destroyed || b.gameObject.IsAsset )
				{
					awakeQueue.Remove( b );
				}
				else if( b.gameObject.activeInHierarchy )
				{
					Awaken( b );
				}
			}

			foreach( var b in Live() )
			{
				if( !b.started && b.enabled )
				{
					b.started = true;
					Call( b, "Start" );
				}
			}

			// Each frame lasts exactly 0.02 seconds times timeScale of game time, and
			// realtimeSinceStartup gains 0.02 whatever the wall clock does; in Unity both follow
			// the real time the frame took.
			Time.deltaTimeOfFrame = 0.02f * Time.timeScale;
			Time.time += Time.deltaTimeOfFrame;
			Time.realtimeSinceStartup += 0.02f;
			fixedTimeGathered += Time.deltaTimeOfFrame;
			while( fixedTimeGathered >= Time.fixedDeltaTime - 1e-6f )
			{
				fixedTimeGathered -= Time.fixedDeltaTime;
				Time.inFixedUpdate = true;
				CallEnabled( "FixedUpdate" );
				Time.inFixedUpdate = false;
				Physics.Step( Time.fixedDeltaTime );
			}

			// Behaviours are called in object creation order, then component order, an order Unity
			// does not promise unless script execution order is set.
			CallEnabled( "Update" );
			foreach( var b in Live() )
			{
				b.ResumeCoroutines();
			}
			CallEnabled( "LateUpdate" );
			foreach( var go in objects.Where( g => g.InScene ).ToList() )
			{
				foreach( var a in go.components.OfType<Animation>() )
				{
					a.Advance( Time.deltaTime );
				}
				foreach( var a in go.components.OfType<AudioSource>() )
				{
					a.Advance( Time.deltaTime );
				}
			}

			while( destroyQueue.Count > 0 )
			{
				var go = destroyQueue[0];
				destroyQueue.RemoveAt( 0 );
				DestroyNow( go );
			}
			if( pendingLevel != null )
			{
				var level = pendingLevel;
				pendingLevel = null;
				foreach( var go in objects.Where( g => g.transform.parent == null && !g.keepOnLoad && !g.asset ).ToList() )
				{
					DestroyNow( go );
				}
				Application.loadedLevelName = level;
				Action build;
				if( Levels.TryGetValue( level, out build ) )
				{
					build();
				}
				else
				{
					Debug.LogError( "Level '" + level + "' couldn't be loaded because it has no builder" );
				}
			}

			Input.EndFrame();
		}

		// Enabled or not, the awakened behaviours on active scene objects, in creation order.
		static List<MonoBehaviour> Live()
		{
			return objects.Where( g => g.InScene )
				.SelectMany( g => g.components.OfType<MonoBehaviour>() )
				.Where( b => b.awoken && !b.destroyed ).ToList();
		}

		static void CallEnabled( string method )
		{
			foreach( var b in Live() )
			{
				if( b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy )
				{
					Call( b, method );
				}
			}
		}

		static void Awaken( MonoBehaviour b )
		{
			awakeQueue.Remove( b );
			b.awoken = true;
			Call( b, "Awake" );
			if( b.enabled && b.gameObject.activeInHierarchy && !b.destroyed )
			{
				Call( b, "OnEnable" );
			}
		}

		internal static void AwakeClone( GameObject clone )
		{
			foreach( var b in clone.GetComponentsInChildren<MonoBehaviour>() )
			{
				Awaken( b );
			}
		}

		internal static void DestroyNow( GameObject go )
		{
			if( go.destroyed )
			{
				return;
			}
			foreach( var child in go.transform.children.ToList() )
			{
				DestroyNow( child.gameObject );
			}
			foreach( var c in go.components.ToList() )
			{
				DestroyComponent( c );
			}
			go.destroyed = true;
			objects.Remove( go );
		}

		internal static void DestroyComponent( Component c )
		{
			var b = c as MonoBehaviour;
			if( b != null )
			{
				awakeQueue.Remove( b );
				if( b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed )
				{
					// Destruction calls only OnDisable here; unlike Unity, OnDestroy is never
					// called.
					Call( b, "OnDisable" );
				}
				b.routines.Clear();
			}
			c.destroyed = true;
			if( !( c is Transform ) )
			{
				c.gameObject.components.Remove( c );
			}
		}

		// Lifecycle calls: the method of that name taking nothing.
		internal static void Call( Component c, string method )
		{
			var m = FindMethod( c.GetType(), method, null );
			if( m != null )
			{
				Invoke( c, m, null );
			}
		}

		internal static bool Send( GameObject go, string method, object value )
		{
			if( go == null || !go.activeInHierarchy )
			{
				return false;
			}
			bool received = false;
			foreach( var c in go.components.OfType<MonoBehaviour>().ToList() )
			{
				var m = FindMethod( c.GetType(), method, value );
				if( m != null && !c.destroyed )
				{
					Invoke( c, m, m.GetParameters().Length == 0 ? null : new object[] { value } );
					received = true;
				}
			}
			return received;
		}

		static MethodInfo FindMethod( Type type, string name, object value )
		{
			for( var t = type; t != null && t != typeof( MonoBehaviour ); t = t.BaseType )
			{
				var candidates = t.GetMethods( Members ).Where( m => m.Name == name ).ToList();
				var withValue = candidates.FirstOrDefault( m => m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType( value ) );
				var plain = candidates.FirstOrDefault( m => m.GetParameters().Length == 0 );
				if( withValue != null || plain != null )
				{
					return withValue ?? plain;
				}
			}
			return null;
		}

		static void Invoke( Component c, MethodInfo m, object[] args )
		{
			try
			{
				m.Invoke( c, args );
			}
			catch( TargetInvocationException e )
			{
				Debug.LogException( e.InnerException );
			}
		}

		// Serialized fields: public ones not marked NonSerialized, and others marked SerializeField.
		static IEnumerable<FieldInfo> SerializedFields( Type type )
		{
			for( var t = type; t != null && t != typeof( Object ) && t != typeof( object ); t = t.BaseType )
			{
				foreach( var f in t.GetFields( Members ) )
				{
					if( ( f.IsPublic && ( f.Attributes & FieldAttributes.NotSerialized ) == 0 || f.IsDefined( typeof( SerializeField ), false ) )
						&& !typeof( System.Delegate ).IsAssignableFrom( f.FieldType ) && !f.IsInitOnly )
					{
						yield return f;
					}
				}
			}
		}

		static bool IsSerializableClass( Type t )
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined( typeof( SerializableAttribute ), false ) && !typeof( Object ).IsAssignableFrom( t )
				&& !typeof( System.Delegate ).IsAssignableFrom( t ) && t.GetConstructor( Type.EmptyTypes ) != null && t.Assembly != typeof( object ).Assembly;
		}

		static bool IsList( Type t )
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof( List<> );
		}

		// As Unity's serializer does: null strings, arrays, lists and serializable classes get a value.
		internal static void FillDefaults( object target )
		{
			foreach( var f in SerializedFields( target.GetType() ) )
			{
				if( f.GetValue( target ) != null )
				{
					continue;
				}
				var t = f.FieldType;
				if( t == typeof( string ) )
				{
					f.SetValue( target, "" );
				}
				else if( t.IsArray )
				{
					f.SetValue( target, Array.CreateInstance( t.GetElementType(), 0 ) );
				}
				else if( IsList( t ) || IsSerializableClass( t ) )
				{
					var value = Activator.CreateInstance( t );
					f.SetValue( target, value );
					if( !IsList( t ) )
					{
						FillDefaults( value );
					}
				}
			}
		}

		internal static GameObject Clone( GameObject original )
		{
			var map = new Dictionary<Object, Object>();
			var clone = CloneObjects( original, null, map );
			clone.name = original.name + "(Clone)";
			foreach( var pair in map.Where( p => p.Key is Component ).ToList() )
			{
				CopyFields( pair.Key, pair.Value, map );
			}
			return clone;
		}

		static GameObject CloneObjects( GameObject original, Transform parent, Dictionary<Object, Object> map )
		{
			var go = new GameObject( original.name ) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			map[original] = go;
			map[original.transform] = go.transform;
			if( parent != null )
			{
				go.transform.parentTransform = parent;
				parent.children.Add( go.transform );
			}
			foreach( var c in original.components.Skip( 1 ) )
			{
				var copy = (Component)Activator.CreateInstance( c.GetType(), true );
				copy.gameObject = go;
				go.components.Add( copy );
				map[c] = copy;
				if( copy is MonoBehaviour )
				{
					awakeQueue.Add( (MonoBehaviour)copy );
				}
			}
			foreach( var child in original.transform.children )
			{
				CloneObjects( child.gameObject, go.transform, map );
			}
			return go;
		}

		static void CopyFields( object from, object to, Dictionary<Object, Object> map )
		{
			foreach( var f in SerializedFields( from.GetType() ) )
			{
				f.SetValue( to, CopyValue( f.GetValue( from ), map ) );
			}
		}

		static object CopyValue( object value, Dictionary<Object, Object> map )
		{
			if( value == null )
			{
				return null;
			}
			var t = value.GetType();
			if( value is Object )
			{
				Object mapped;
				return map.TryGetValue( (Object)value, out mapped ) ? mapped : value;
			}
			if( t.IsArray )
			{
				var array = (Array)value;
				var copy = Array.CreateInstance( t.GetElementType(), array.Length );
				for( int i = 0; i < array.Length; i++ )
				{
					copy.SetValue( CopyValue( array.GetValue( i ), map ), i );
				}
				return copy;
			}
			if( IsList( t ) )
			{
				var copy = (IList)Activator.CreateInstance( t );
				foreach( var item in (IList)value )
				{
					copy.Add( CopyValue( item, map ) );
				}
				return copy;
			}
			if( IsSerializableClass( t ) )
			{
				var copy = Activator.CreateInstance( t );
				CopyFields( value, copy, map );
				return copy;
			}
			return value;
		}
	}
}
