/*
 * Checks that a CannonTimer signals pre-fire before fire and that a Cannon wired to it launches a
 * damaging projectile. Also checks that CreateInstance and CreateRandomInstance place instances at
 * their root, and that AutoTargetCamera follows the mean of its enabled targets.
 */
using UnityEngine;
using Xunit;

public class CannonCameraTests : Scene
{
	[Fact]
	public void ATimedCannonFiresAProjectileAndInstancesAppearAtTheirRoot()
	{
		var timer = Add<CannonTimer>( "timer" );
		timer.firstFireDelay = 0.1f;
		timer.preFireDelay = 0.2f;
		timer.fireRepeatDelay = 5;
		var order = "";
		timer.onPreFire.OnExec = () => order += "p";
		timer.onFire.OnExec = () => order += "f";
		var cannon = Add<Cannon>( "cannon" );
		// Fire reaches the cannon only through this wiring of onFire to DoFireCannon.
		Example.Wire( timer.onFire, cannon.gameObject, "DoFireCannon" );
		var ball = Engine.Prefab( "ball" );
		ball.AddComponent<Collider>();
		ball.AddComponent<Rigidbody>().mass = 2;
		ball.AddComponent<ApplyDamageOnHit>();
		Engine.Set( cannon, "prefab", ball );
		cannon.force = new Vector3( 20, 0, 0 );
		var fired = Count( cannon.onFired );
		var target = Box( "target", 3 ).AddComponent<Damagable>();
		Engine.Frame( 10 );
		Assert.Equal( "p", order );
		Engine.Frame( 10 );
		Assert.Equal( "pf", order );
		Assert.Equal( 1, fired() );
		Engine.Frame( 15 );
		Assert.Equal( 2, target.health );

		var listed = Engine.Prefab( "listed" );
		listed.AddComponent<CameraTarget>();
		var maker = Add<CreateInstance>( "maker" );
		Engine.Set( maker, "root", Obj( "root", 2, 5 ).transform );
		maker.DoCreateInstance( listed );
		var random = Add<CreateRandomInstance>( "random", 7 );
		Engine.Set( random, "prefabs", new[] { listed } );
		random.DoCreateRandomInstance();
		// Targets lists instances in creation order: the first sits at the root set on maker, the
		// second at the random object's own place.
		Assert.Equal( new Vector3( 2, 0, 5 ), CameraTarget.Targets[0].transform.position );
		Assert.Equal( new Vector3( 7, 0.5f, 0 ), CameraTarget.Targets[1].transform.position );
	}

	[Fact]
	public void TheCameraFollowsTheAverageOfTheEnabledTargetsAtItsHeight()
	{
		Add<CameraTarget>( "a" );
		var b = Add<CameraTarget>( "b", 4, 2 );
		var camera = Add<AutoTargetCamera>( "camera" );
		camera.transform.position = new Vector3( 0, 10, 0 );
		Engine.Frame( 100 );
		// Targets at x,z (0,0) and (4,2) average to (2,1), and the camera keeps its height of 10.
		Near( new Vector3( 2, 10, 1 ), camera.transform.position );
		b.enabled = false;
		Engine.Frame( 100 );
		Near( new Vector3( 0, 10, 0 ), camera.transform.position );
	}
}
