/*
 * Tests the message delegate used by menu options. Example.Wire adds a message aimed at a receiver
 * object. OnSelected or Exec first runs the OnExec callback, then sends each message, logging each
 * send in DelegateDebug.logItems.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : Scene
{
	[Fact]
	public void ADelegateRunsItsCallbackThenSendsEachMessageAndLogsIt()
	{
		var events = Add<ActivateDeactivateEvents>( "events" );
		var lamp = Obj( "lamp" );
		var source = Add<MainMenuOption>( "source" );
		Engine.Frame();
		bool activeAtCallback = false;
		// The lamp is still active when the callback runs, so the callback comes before the
		// message that deactivates it.
		source.onSelected.OnExec = () => activeAtCallback = lamp.activeInHierarchy;
		Example.Wire( source.onSelected, events.gameObject, "DeactivateObject", lamp );
		int logged = DelegateDebug.logItems.Count;

		source.OnSelected();
		Assert.True( activeAtCallback );
		Assert.False( lamp.activeInHierarchy );
		Assert.Equal( logged + 1, DelegateDebug.logItems.Count );
		Assert.Equal( source.gameObject.GetInstanceID(), DelegateDebug.logItems.Last.Value.context );
		Assert.Contains( "DeactivateObject", DelegateDebug.logItems.Last.Value.message );

		// Messages are read at each run, so editing the first one switches the next run to
		// ActivateObject.
		source.onSelected.events[0].message = "ActivateObject";
		source.OnSelected();
		Assert.True( lamp.activeInHierarchy );
	}

	[Fact]
	public void AMissingReceiverIsAnErrorOnlyWhenAsked()
	{
		var source = Add<MainMenuOption>( "source" );
		Example.Wire( source.onSelected, Obj( "deaf" ), "Hear" );
		var errors = new StringWriter();
		// Console.Error is swapped for a StringWriter and restored in finally, so a failed assert
		// doesn't leave later tests writing into it.
		var stderr = System.Console.Error;
		System.Console.SetError( errors );
		try
		{
			source.onSelected.Exec( source );
			Assert.Equal( "", errors.ToString() );
			source.onSelected.Exec( source, true );
			Assert.Contains( "Hear has no receiver", errors.ToString() );
		}
		finally
		{
			System.Console.SetError( stderr );
		}
	}
}
