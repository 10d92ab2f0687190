/*
 * Scales target, or this object when target is unset, with iTween using shared time, easing and
 * realtime settings, or sets the scale at once.
 */
using UnityEngine;
using System.Collections;

public class ScaleTo : MonoBehaviour
{
	public GameObject target;
	public float time = 0.5f;
	public iTween.EaseType easingFunction;
	public bool realtime = false;

	public void DoScaleToImmediate( Vector3 newScale )
	{
		var go = target == null ? gameObject : target;
		// The running scale tween is stopped first, or it would overwrite the scale set here.
		iTween.Stop( go, "scale" );
		go.transform.localScale = newScale;
	}

	public void DoScaleTo( Vector3 newScale )
	{
		var go = target == null ? gameObject : target;

		iTween.ScaleTo( go, new Hashtable() { 
			{ "scale", newScale }, 
			{ "time", time }, 
			{ "easeType", easingFunction }, 
			{ "ignoretimescale", realtime } } );
	}

	public void DoScaleFrom( Vector3 from )
	{
		var go = target == null ? gameObject : target;

		// ScaleFrom sets the scale to from at once and then tweens back to the current scale.
		iTween.ScaleFrom( go, new Hashtable() { 
			{ "scale", from }, 
			{ "time", time }, 
			{ "easeType", easingFunction }, 
			{ "ignoretimescale", realtime } } );
	}

	public void ScaleToOne()
	{
		DoScaleTo( Vector3.one );
	}

	public void ScaleToZero()
	{
		DoScaleTo( Vector3.zero );
	}

	public void ScaleFromZero()
	{
		DoScaleFrom( Vector3.zero );
	}
}
