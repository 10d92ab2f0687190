/*
 * Runs the game flow across loaded levels. The main menu picks a player count, and Progression
 * moves from Menu through Intro and the levels to End and back. Level and its triggers finish a
 * level, while PlayerSpawnPoint and PlayerMove create and drive the players. Most tests load the
 * example's levels by name, so Example.RegisterLevels runs before the first Load.
 * Progression.NumberOfPlayers and PlayerSpawnPoint.PlayerInstances are static and carry over from
 * one level to the next.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu, progression, level, exit, spawn and player control, mostly on the example's levels.
public class GameFlowTests : Scene
{
	static void Load( string level, int frames = 1 )
	{
		// Steps the given frames, one by default, right after the load, so callers assert on the
		// level after it has run.
		Application.LoadLevel( level );
		Engine.Frame( frames );
	}

	static GameObject Level1( int players )
	{
		Example.RegisterLevels();
		Load( "Menu", 2 );
		// The player count is set between the Menu and Level1 loads, and Level1 then creates that
		// many players; the first one is returned.
		Progression.NumberOfPlayers = players;
		Load( "Level1", 2 );
		return PlayerSpawnPoint.PlayerInstances[0];
	}

	[Fact]
	public void TheMenuMovesFocusWithinItsOptionsAndSelectsOne()
	{
		Example.RegisterLevels();
		Load( "Menu", 30 );
		var menu = Example.Texts.Select( t => t.GetComponent<MainMenuOption>() ).Where( o => o != null ).ToArray();
		// The focused option is shown at 1.25 times its scale, and the others at 1.
		Assert.Equal( 1.25f, menu[0].transform.localScale.x );
		Input.SetAxis( "P1_Vertical", -1 );
		Engine.Frame( 3 );
		Input.SetAxis( "P1_Vertical", 0 );
		Engine.Frame( 30 );
		Assert.Equal( 1f, menu[0].transform.localScale.x );
		Assert.Equal( 1.25f, menu[1].transform.localScale.x );

		// Selecting the second option loads Intro with two players.
		Input.PressButton( "P1_Action" );
		Engine.Frame();
		Assert.Equal( "Intro", Application.loadedLevelName );
		Assert.Equal( 2, Progression.NumberOfPlayers );

		// A held stick moves one option, not one a frame.
		var three = Add<MainMenu>( "three" );
		three.options = new[] { Obj( "a" ), Obj( "b" ), Obj( "c" ) };
		Input.SetAxis( "P1_Vertical", -1 );
		Engine.Frame( 3 );
		// Three frames of a held stick leave the focus on option 1, the second.
		Assert.Equal( 1, three.currentOption );
	}

	[Fact]
	public void ProgressionLeadsThroughTheLevelsAndSurvivesThem()
	{
		Example.RegisterLevels();
		Load( "Menu", 2 );
		var progression = Progression.GetInstance();
		progression.StartGame( 1 );
		Engine.Frame();
		Assert.Equal( "Intro", Application.loadedLevelName );
		// Intro gives way to Level1 by itself within 60 frames.
		Engine.Frame( 60 );
		Assert.Equal( "Level1", Application.loadedLevelName );
		progression.LevelComplete();
		Engine.Frame();
		Assert.Equal( "End", Application.loadedLevelName );
		Input.PressKey( KeyCode.Escape );
		Engine.Frame( 3 );
		Assert.Equal( "Menu", Application.loadedLevelName );
		// The same Progression survives every level load and keeps the player count.
		Assert.Same( progression, Progression.GetInstance() );
		Assert.Equal( 1, Progression.NumberOfPlayers );
	}

	[Fact]
	public void ALevelBeforeTheLastLeadsToTheNext()
	{
		var progression = Add<Progression>( "progression" );
		// levels is set by name to a two-entry list. Both names get empty actions, so loading them
		// builds nothing.
		Engine.Set( progression, "levels", new List<string> { "A", "B" } );
		Engine.Levels["A"] = Engine.Levels["B"] = () => { };
		Engine.Frame();
		progression.StartFirstLevel();
		Engine.Frame();
		progression.LevelComplete();
		Engine.Frame();
		Assert.Equal( "B", Application.loadedLevelName );
	}

	[Fact]
	public void ALevelTypesItsTitleAndEndsInSlowMotion()
	{
		Level1( 1 );
		Assert.Contains( Example.Texts, t => t != null && t.text == "Level 1\nReach the exit" );
		var completed = Count( Level.Instance.onLevelComplete );
		var end = Add<EndLevelTrigger>( "end" );
		end.LevelEnd();
		// The second LevelEnd adds no run of onLevelComplete.
		end.LevelEnd();
		Assert.Equal( 1, completed() );
		// Time slows to about 0.25 for the ending and is back at 1 when End loads.
		Engine.Frame( 40 );
		Near( 0.25f, Time.timeScale, 0.03f );
		Engine.Frame( 170 );
		Assert.Equal( 1, Time.timeScale );
		Assert.Equal( "End", Application.loadedLevelName );
	}

	[Fact]
	public void TheExitFinishesOnceWhenEveryPlayerStandsInIt()
	{
		var exit = Box( "exit", 5, 0, true ).AddComponent<LevelExitTrigger>();
		var finished = Count( exit.onLevelFinished );
		var prefab = Engine.Prefab( "P" );
		prefab.tag = "Player";
		prefab.AddComponent<Collider>();
		prefab.AddComponent<Rigidbody>();
		// Only one prefab is given, yet players[0] and players[1] both exist. Both must stand in
		// the exit at x = 5 before onLevelFinished runs, and it then runs once.
		Engine.Set( Add<PlayerSpawnPoint>( "spawn", 0, 5 ), "playerPrefabs", new[] { prefab } );
		Engine.Frame( 2 );
		var players = PlayerSpawnPoint.PlayerInstances;
		players[0].transform.position = new Vector3( 5, 0, 0 );
		Engine.Frame( 5 );
		Assert.Equal( 0, finished() );
		players[1].transform.position = new Vector3( 5, 0, 0.2f );
		Engine.Frame( 5 );
		Assert.Equal( 1, finished() );
	}

	[Fact]
	public void TheSpawnPointCreatesNumberedPlayersAndAgainWhenAllAreGone()
	{
		var a = Engine.Prefab( "A" );
		a.AddComponent<PlayerInput>();
		Engine.Set( Add<PlayerSpawnPoint>( "spawn" ), "playerPrefabs", new[] { a, Engine.Prefab( "B" ) } );
		Engine.Frame();
		var players = PlayerSpawnPoint.PlayerInstances;
		// Each copy is named after its prefab with a 1-based index, and the first PlayerInput gets
		// input id 1.
		Assert.Equal( new[] { "A(Clone)_1", "B(Clone)_2" }, players.Select( p => p.name ) );
		Assert.Equal( 1, (int)typeof( PlayerInput ).GetField( "inputId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).GetValue( players[0].GetComponent<PlayerInput>() ) );

		Object.Destroy( players[0] );
		Engine.Frame( 2 );
		Assert.Single( PlayerSpawnPoint.PlayerInstances );
		// The spawn point creates a new pair only once the last player is gone.
		Object.Destroy( players[1] );
		Engine.Frame( 2 );
		Assert.Equal( 2, PlayerSpawnPoint.PlayerInstances.Length );
		Assert.DoesNotContain( players[1], PlayerSpawnPoint.PlayerInstances );
	}

	[Fact]
	public void APlayerMovesWithCappedSpeedTurnsStopsAndInteracts()
	{
		var player = Level1( 1 );
		Assert.Single( PlayerSpawnPoint.PlayerInstances );
		// The door at z = 1.2 is within the spawned player's reach, so one press of P1_Action
		// opens it.
		var door = Box( "door", 0, 1.2f ).AddComponent<DoorCollider>();
		var opened = Count( door.onOpened );
		Engine.Frame( 2 );
		Input.PressButton( "P1_Action" );
		Engine.Frame();
		Assert.Equal( 1, opened() );

		Input.SetAxis( "P1_Horizontal", -1 );
		Engine.Frame( 50 );
		// After 50 frames the speed lies between 5 and 5 + 60 / √2 × 0.02, about 5.85, and the
		// player faces -x.
		Assert.InRange( player.rigidbody.velocity.magnitude, 5, 5 + 60 / Mathf.Sqrt( 2 ) * 0.02f );
		Near( -Vector3.right, player.transform.forward, 0.05f );
		// Letting go of the stick brings the velocity to exactly zero.
		Input.SetAxis( "P1_Horizontal", 0 );
		Engine.Frame( 20 );
		Assert.Equal( Vector3.zero, player.rigidbody.velocity );
	}
}
