/*
 * Serializable event made of a code callback and an inspector list of DelegateMessage entries.
 * Exec runs the callback first and then each entry in order, passing along source and
 * errorIfNotRecieved.
 */
using UnityEngine;
using System;

[Serializable]
public class Delegate
{
	[HideInInspector]
	public DelegateMessage[] events;
	[HideInInspector]
	private Action onExec = null;
	public Action OnExec
	{
		get { return onExec; }
		set { onExec = value; }
	}

	public void Exec( Component source )
	{
		Exec( source, false );
	}

	public void Exec( Component source, bool errorIfNotRecieved )
	{
		if( onExec != null )
		{
			onExec();
		}

		foreach( var e in events )
		{
			e.Exec( source, errorIfNotRecieved );
		}
	}
}
