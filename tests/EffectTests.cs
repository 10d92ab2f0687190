using UnityEngine;
using Xunit;

public class EffectTests : Scene
{
	[Fact]
	public void ScaleToTweensWithItsEasingSetsAndScalesFrom()
	{
		var scaler = Add<ScaleTo>( "scaler" );
		scaler.easingFunction = iTween.EaseType.easeInQuad;
		Engine.Frame();
		scaler.DoScaleTo( new Vector3( 3, 3, 3 ) );
		Engine.Frame( 13 );
		Near( 1.5f, scaler.transform.localScale.x, 0.1f );
		Engine.Frame( 20 );
		Assert.Equal( new Vector3( 3, 3, 3 ), scaler.transform.localScale );

		scaler.DoScaleFrom( Vector3.zero );
		Assert.Equal( Vector3.zero, scaler.transform.localScale );
		Engine.Frame( 5 );
		scaler.DoScaleToImmediate( Vector3.one );
		Engine.Frame( 30 );
		Assert.Equal( Vector3.one, scaler.transform.localScale );
	}
}
