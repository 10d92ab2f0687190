/*
 * Stand-in for the tween plug-in the scripts call: scale tweens only, one per target, with the
 * easing curves the scripts can choose.
 */
using UnityEngine;
using System.Collections;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad
	}

	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;
	float startedAt = Time.realtimeSinceStartup;
	EaseType ease;
	bool realtime;

	public static void ScaleTo( GameObject target, Vector3 scale, float time )
	{
		ScaleTo( target, new Hashtable() { { "scale", scale }, { "time", time } } );
	}

	public static void ScaleTo( GameObject target, Hashtable args )
	{
		Launch( target, args, target.transform.localScale, (Vector3)Get( args, "scale", target.transform.localScale ) );
	}

	public static void ScaleFrom( GameObject target, Hashtable args )
	{
		var to = target.transform.localScale;
		var from = (Vector3)Get( args, "scale", to );
		target.transform.localScale = from;
		Launch( target, args, from, to );
	}

	public static void Stop( GameObject target, string type )
	{
		// Only scale tweens exist here, so any other type is ignored, while iTween stops the
		// running tweens of the named type.
		if( type.ToLower() != "scale" )
		{
			return;
		}
		iTween tween;
		while( ( tween = target.GetComponent<iTween>() ) != null )
		{
			Destroy( tween );
		}
	}

	static void Launch( GameObject target, Hashtable args, Vector3 from, Vector3 to )
	{
		Stop( target, "scale" );
		var tween = target.AddComponent<iTween>();
		tween.from = from;
		tween.to = to;
		tween.duration = System.Convert.ToSingle( Get( args, "time", 1f ) );
		// Only an EaseType value is read here, and a missing one means linear; iTween also takes
		// the easing by name and defaults to easeOutExpo.
		tween.ease = (EaseType)Get( args, "easetype", EaseType.linear );
		tween.realtime = (bool)Get( args, "ignoretimescale", false );
	}

	static object Get( Hashtable args, string key, object fallback )
	{
		foreach( DictionaryEntry e in args )
		{
			if( ( (string)e.Key ).ToLower() == key )
			{
				return e.Value;
			}
		}
		return fallback;
	}

	void Update()
	{
		elapsed = realtime ? Time.realtimeSinceStartup - startedAt : elapsed + Time.deltaTime;
		float t = duration <= 0 ? 1 : Mathf.Clamp01( elapsed / duration );
		transform.localScale = from + ( to - from ) * Ease( t );
		if( t >= 1 )
		{
			transform.localScale = to;
			Destroy( this );
		}
	}

	float Ease( float t )
	{
		switch( ease )
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * ( t - 2 );
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + ( 4 - 2 * t ) * t;
			default: return t;
		}
	}
}
