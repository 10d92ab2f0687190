/*
 * Checks GameMenu's pause on Escape, the Curves and MathPlane helpers, and how RestrictTo2D holds
 * a body's depth and facing.
 */
using UnityEngine;
using Xunit;

public class PauseAndMathTests : Scene
{
	[Fact]
	public void EscapePausesAndResumesRestoringTheTimeScale()
	{
		Add<GameMenu>( "menu" );
		// A time scale other than 1 shows that resuming restores the value from before the pause.
		Time.timeScale = 0.5f;
		Input.PressKey( KeyCode.Escape );
		Engine.Frame( 2 );
		Assert.Equal( 0, Time.timeScale );
		Input.PressKey( KeyCode.Escape );
		Engine.Frame( 2 );
		Assert.Equal( 0.5f, Time.timeScale );
	}

	[Fact]
	public void CurvesMeetTheirEndsAndTangents()
	{
		Vector3 p0 = new Vector3( 1, 2, 3 ), m0 = new Vector3( 1, 0, 0 ), p1 = new Vector3( 4, 0, 0 ), m1 = new Vector3( 0, 5, 0 );
		Near( p0, Curves.Hermite( p0, m0, p1, m1, 0 ) );
		Near( p1, Curves.Hermite( p0, m0, p1, m1, 1 ) );
		Near( m0, Curves.HermiteTangent( p0, m0, p1, m1, 0 ) );
		Near( m1, Curves.HermiteTangent( p0, m0, p1, m1, 1 ) );
		// At t = 0.5 the Hermite weights are 0.5 and 0.5 for the points and 0.125 and -0.125 for
		// the tangents, which gives this sum.
		Near( p0 * 0.5f + p1 * 0.5f + ( m0 - m1 ) * 0.125f, Curves.Hermite( p0, m0, p1, m1, 0.5f ) );
		// Catmull-Rom runs between its second and third points, here m0 and p1.
		Near( m0, Curves.CatmullRom( Vector3.zero, m0, p1, m1, 0 ) );
		Near( p1, Curves.CatmullRom( Vector3.zero, m0, p1, m1, 1 ) );
	}

	[Fact]
	public void ARayMeetsAPlaneOnlyAgainstItsNormal()
	{
		var plane = Add<MathPlane>( "plane" );
		plane.transform.position = new Vector3( 0, 0, 2 );
		Vector3 hit;
		Assert.True( plane.GetIntersect( new Ray( new Vector3( 1, 1, 5 ), new Vector3( 0, 0, -1 ) ), out hit ) );
		Near( new Vector3( 1, 1, 2 ), hit );
		// The same ray pointed away from the plane reports no hit.
		Assert.False( plane.GetIntersect( new Ray( new Vector3( 1, 1, 5 ), new Vector3( 0, 0, 1 ) ), out hit ) );
	}

	[Fact]
	public void RestrictTo2DKeepsDepthAndFacing()
	{
		var body = Box( "body", 0, 3, false, true ).AddComponent<RestrictTo2D>();
		Engine.Frame();
		body.rigidbody.velocity = new Vector3( 1, 0, 5 );
		body.transform.rotation = Quaternion.LookRotation( Vector3.right );
		// After a push with z speed 5 and a turn to +x, the body is back at z = 3 and faces +z,
		// while its x motion remains.
		Engine.Frame( 5 );
		body.rigidbody.velocity = Vector3.zero;
		Engine.Frame();
		Near( 3, body.transform.position.z );
		Assert.True( body.transform.position.x > 0 );
		Near( Vector3.forward, body.transform.forward );
	}
}
