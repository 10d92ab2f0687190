/*
 * One entry of a Delegate: a message name sent to a target GameObject by SendMessage, with one
 * argument whose kind argumentType chooses, and each send logged in DelegateDebug.
 */
using UnityEngine;
using System;

[Serializable]
public class DelegateMessage
{
	public enum ArgumentType
	{
		None,
		Int,
		String,
		Vector3,
		GameObject
	}

	public GameObject target;
	public string message;
	public ArgumentType argumentType = ArgumentType.None;
	public int intArgument;
	public string stringArgument;
	public Vector3 vectorArgument;
	public GameObject objectArgument;

	object Argument
	{
		get
		{
			switch( argumentType )
			{
				case ArgumentType.Int: return intArgument;
				case ArgumentType.String: return stringArgument;
				case ArgumentType.Vector3: return vectorArgument;
				case ArgumentType.GameObject: return objectArgument;
				default: return null;
			}
		}
	}

	public void Exec( Component source, bool errorIfNotRecieved )
	{
		var options = errorIfNotRecieved ? SendMessageOptions.RequireReceiver : SendMessageOptions.DontRequireReceiver;

		DelegateDebug.Log( source.gameObject, "{0} sends {1}({2}) to {3}", source.name, message, Argument, target == null ? "nothing" : target.name );

		if( target == null )
		{
			return;
		}

		target.SendMessage( message, Argument, options );
	}
}
