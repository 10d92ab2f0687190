/*
 * Gives every test a freshly reset Engine and short builders for objects, colliders, bodies and
 * components. It also provides event counters and asserts with a tolerance.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Base of every test: a fresh engine stand-in, and the few lines a scene file would hold.
public class Scene
{
	public Scene()
	{
		// xUnit builds a new instance for each test, so this runs before each one. The state it
		// resets is shared, which is why parallel runs are turned off above.
		Engine.Reset();
	}

	public static GameObject Obj( string name, float x = 0, float z = 0 )
	{
		var go = new GameObject( name );
		go.transform.position = new Vector3( x, 0, z );
		return go;
	}

	public static GameObject Box( string name, float x = 0, float z = 0, bool trigger = false, bool body = false )
	{
		// Objects sit at height 0, with x and z taken from the arguments. A collider is always
		// added, and a rigidbody only when body is true.
		var go = Obj( name, x, z );
		go.AddComponent<Collider>().isTrigger = trigger;
		if( body )
		{
			go.AddComponent<Rigidbody>();
		}
		return go;
	}

	public static T Add<T>( string name, float x = 0, float z = 0 ) where T : Component
	{
		return Obj( name, x, z ).AddComponent<T>();
	}

	// Counts the runs of d.
	public static Func<int> Count( Delegate d )
	{
		// n lives in the closure, so the returned function reads only the runs since this call.
		int n = 0;
		d.OnExec += () => n++;
		return () => n;
	}

	public static void Near( float expected, float actual, float tolerance = 0.01f )
	{
		Assert.InRange( actual, expected - tolerance, expected + tolerance );
	}

	public static void Near( Vector3 expected, Vector3 actual, float tolerance = 0.01f )
	{
		// The tolerance bounds the distance between the two vectors, not each axis on its own.
		Assert.True( Vector3.Distance( expected, actual ) <= tolerance, "expected " + expected + ", was " + actual );
	}
}
