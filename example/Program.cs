/*
 * The start: does the host's part that Unity plays for the game. It builds each level in code from
 * the project's own classes, loads "Menu" (or the level its one argument names, as the editor plays
 * one scene), then reads standard input a line at a time: an optional frame count (1 when absent),
 * then tokens (name=value holds an axis, a KeyCode name presses that key, any other word presses
 * that button). It runs the frames and prints the loaded level, each non-empty text and each
 * player's position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example
{
	public static List<TextMesh> Texts = new List<TextMesh>();

	public static void Main( string[] args )
	{
		RegisterLevels();
		Application.LoadLevel( args.Length > 0 ? args[0] : "Menu" );
		Engine.Frame();
		Print();
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			int frames = 1;
			foreach( var token in line.Split( new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries ) )
			{
				int count;
				KeyCode key;
				var pair = token.Split( '=' );
				if( pair.Length == 2 )
				{
					Input.SetAxis( pair[0], float.Parse( pair[1], CultureInfo.InvariantCulture ) );
				}
				else if( int.TryParse( token, out count ) )
				{
					frames = count;
				}
				else if( Enum.TryParse( token, out key ) )
				{
					Input.PressKey( key );
				}
				else
				{
					Input.PressButton( token );
				}
			}
			Engine.Frame( frames );
			Print();
		}
	}

	static void Print()
	{
		Console.WriteLine( "level: " + Application.loadedLevelName );
		foreach( var t in Texts.Where( t => t != null && t.text != "" ) )
		{
			Console.WriteLine( "text: " + t.text.Replace( "\n", " / " ) );
		}
		foreach( var p in PlayerSpawnPoint.PlayerInstances.Where( p => p != null ) )
		{
			Console.WriteLine( p.name + ": " + p.transform.position );
		}
	}

	public static void RegisterLevels()
	{
		Engine.Levels["Menu"] = BuildMenu;
		Engine.Levels["Intro"] = BuildIntro;
		Engine.Levels["Level1"] = BuildLevel1;
		Engine.Levels["End"] = () => Text( "End", "Game over. Escape goes back to the menu." );
	}

	static void BuildMenu()
	{
		var progression = new GameObject( "Progression" ).AddComponent<Progression>();
		Engine.Set( progression, "menulevel", "Menu" );
		Engine.Set( progression, "introAnim", "Intro" );
		Engine.Set( progression, "levels", new List<string> { "Level1" } );
		Engine.Set( progression, "endGameLevel", "End" );

		// The options come first, so that each keeps its own scale before the menu focuses one.
		var options = new GameObject[2];
		for( int i = 0; i < 2; i++ )
		{
			options[i] = Text( "Option" + ( i + 1 ), i == 0 ? "1 Player" : "2 Players" ).gameObject;
			options[i].transform.position = new Vector3( 0, 0, -i );
			Wire( options[i].AddComponent<MainMenuOption>().onSelected, options[i], "StartGame", i + 1 );
		}
		new GameObject( "MainMenu" ).AddComponent<MainMenu>().options = options;
	}

	static void BuildIntro()
	{
		var intro = Text( "Intro", "" ).gameObject.AddComponent<DialogueScriptReader>();
		intro.output = intro.GetComponent<TextMesh>();
		intro.script = "Badgers have taken the house. Reach the exit!~p1~";
		intro.writeOnStart = true;
		Wire( intro.onFinishedLine, intro.gameObject.AddComponent<EndLevelTrigger>().gameObject, "StartFirstLevel" );
	}

	static void BuildLevel1()
	{
		var title = Text( "Title", "" ).gameObject.AddComponent<DialogueScriptReader>();
		title.output = title.GetComponent<TextMesh>();
		var level = new GameObject( "Level" ).AddComponent<Level>();
		Engine.Set( level, "levelTitleScript", "Level 1\\nReach the exit" );
		Engine.Set( level, "titleScript", title );
		new GameObject( "GameMenu" ).AddComponent<GameMenu>();

		var player = Engine.Prefab( "Player" );
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		player.AddComponent<PlayerInput>();
		var move = player.AddComponent<PlayerMove>();
		Engine.Set( move, "maxSpeed", 5 );
		Engine.Set( move, "maxWalkAccel", 60 );
		Engine.Set( move, "idleDecel", 40 );
		Engine.Set( move, "minSpeedStop", 0.5f );
		Engine.Set( player.AddComponent<PlayerAnimate>(), "turnRate", 10 );
		player.AddComponent<PlayerAnimations>();
		player.AddComponent<CameraTarget>();
		var reach = new GameObject( "Reach" );
		reach.transform.parent = player.transform;
		reach.AddComponent<PlayerInteractionTrigger>().collider.isTrigger = true;
		reach.transform.localScale = new Vector3( 2, 1, 2 );
		Engine.Set( new GameObject( "Spawn" ).AddComponent<PlayerSpawnPoint>(), "playerPrefabs", new[] { player } );

		var camera = new GameObject( "Camera" ).AddComponent<AutoTargetCamera>();
		camera.transform.position = new Vector3( 0, 10, -5 );

		var exit = new GameObject( "Exit" ).AddComponent<LevelExitTrigger>();
		exit.transform.position = new Vector3( 5, 0, 0 );
		exit.transform.localScale = new Vector3( 2, 1, 4 );
		exit.gameObject.AddComponent<Collider>().isTrigger = true;
		Wire( exit.onLevelFinished, exit.gameObject.AddComponent<EndLevelTrigger>().gameObject, "LevelEnd" );
	}

	static TextMesh Text( string name, string text )
	{
		var mesh = new GameObject( name ).AddComponent<TextMesh>();
		mesh.text = text;
		Texts.Add( mesh );
		return mesh;
	}

	// Adds a DelegateMessage to d, as the inspector would: argument chooses its kind.
	public static DelegateMessage Wire( Delegate d, GameObject target, string message, object argument = null )
	{
		var m = new DelegateMessage { target = target, message = message };
		if( argument is int ) { m.argumentType = DelegateMessage.ArgumentType.Int; m.intArgument = (int)argument; }
		if( argument is GameObject ) { m.argumentType = DelegateMessage.ArgumentType.GameObject; m.objectArgument = (GameObject)argument; }
		d.events = d.events.Concat( new[] { m } ).ToArray();
		return m;
	}
}
