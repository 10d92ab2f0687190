/*
 * Static log of Entry records, each pairing an int context with a message. Log adds an Entry of the
 * context's instance id and the formatted message.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DelegateDebug
{
	public struct Entry
	{
		public Entry( int context, string message )
		{
			this.context = context;
			this.message = message;
		}

		public int context;
		public string message;
	}

	public static LinkedList<Entry> logItems = new LinkedList<Entry>();

	public static void Log( GameObject context, string format, params object[] args)
	{
		logItems.AddLast( new Entry( context.GetInstanceID(), string.Format( format, args ) ) );
	}
}
