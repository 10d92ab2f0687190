/*
 * Drives DialogueScriptReader, which types a script into a TextMesh over frames and runs commands
 * written between tildes. The asserts show ~c~ clearing the text and ~p…~ pausing. They also show
 * the finished events firing once per run, whether the script ends, is replaced or is stopped.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class DialogueTests : Scene
{
	DialogueScriptReader Reader( string script )
	{
		var reader = Add<DialogueScriptReader>( "reader" );
		reader.output = reader.gameObject.AddComponent<TextMesh>();
		reader.script = script;
		reader.writeOnStart = true;
		return reader;
	}

	[Fact]
	public void AScriptIsTypedWithItsCommandsAndFinishesOnce()
	{
		// Pauses are read with a decimal point, also where the culture writes a comma.
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo( "de-DE" );
		// After "Hi", the ~c~ clears the text so only "Yo" shows. The ~p0.1~ then holds it while
		// Running stays true.
		var reader = Reader( "Hi~~~c~Yo~p0.1~!" );
		reader.readDelay = 0.04f;
		int finished = 0;
		reader.OnFinished += r => finished++;
		var finishedLine = Count( reader.onFinishedLine );

		Engine.Frame();
		Assert.Equal( "H", reader.output.text );
		Engine.Frame( 2 );
		Assert.Equal( "Hi", reader.output.text );
		Engine.Frame( 9 );
		Assert.Equal( "Yo", reader.output.text );
		Assert.True( reader.Running );
		Engine.Frame( 10 );
		Assert.Equal( "Yo!", reader.output.text );
		Assert.False( reader.Running );
		Assert.Equal( 1, finished );
		Assert.Equal( 1, finishedLine() );
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void AnUnclosedTildeIsDroppedAndUnknownCommandsSkipped()
	{
		// The ~x~ is skipped, and the last tilde, which has no closing one, is dropped while its
		// "c" is still typed.
		var reader = Reader( "a~x~b~c" );
		Engine.Frame();
		Assert.Equal( "abc", reader.output.text );
	}

	[Fact]
	public void StopAndRestartFireTheFinishedEventsOncePerRun()
	{
		var reader = Reader( "one~p~two" );
		var finished = Count( reader.onFinishedLine );
		Engine.Frame();
		Assert.Equal( "one", reader.output.text );

		// Starting a new script ends the paused one, which fires its finished event, and types
		// "three" at once.
		reader.RunScript( "three~p5~four" );
		Assert.Equal( 1, finished() );
		Assert.Equal( "three", reader.output.text );

		// The second stop adds no event, and the stopped reader never goes on to "four".
		reader.StopScript();
		reader.StopScript();
		Assert.Equal( 2, finished() );
		Engine.Frame( 300 );
		Assert.Equal( "three", reader.output.text );
	}
}
