/*
 * A persistent singleton that survives scene loads, holds the player count and moves through an
 * ordered level list. LevelComplete loads the next listed level or the end scene; StartGame sets
 * the count and loads the intro, and Escape returns to the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Progression : MonoBehaviour 
{

	[SerializeField] string menulevel;
	[SerializeField] string introAnim;

	private int numberOfPlayers = 2;
	/// <summary>
	/// Without an instance the getter falls back to 2 and the setter does nothing.
	/// </summary>
	public static int NumberOfPlayers { get { return theInstance ? theInstance.numberOfPlayers : 2; } set { if( theInstance ) theInstance.numberOfPlayers = value; } }

	[SerializeField] string endGameLevel;
	[SerializeField] List<string> levels;

	public static Progression theInstance;
	public static Progression GetInstance() { return theInstance; }

	void OnEnable()
	{
		// A second copy enabled later destroys its own GameObject, so the first instance persists.
		if( theInstance != null && theInstance != this ) 
		{
			Destroy( gameObject );
		}
		else
		{
			theInstance = this;
			DontDestroyOnLoad( gameObject );
			DontDestroyOnLoad( this );
		}
	}

	int GetNextLevelIndex()
	{
		// A scene missing from the list gives -1, so the next index is 0 and levels[0] loads next.
		int current = levels.IndexOf( Application.loadedLevelName );
		return current+1;
	}

	string GetNextLevel()
	{
		return levels[ GetNextLevelIndex() ];
	}

	bool HasNextLevel()
	{
		// With levels A and B, finishing B gives index 2, not below the count of 2, so
		// endGameLevel loads.
		return GetNextLevelIndex() < levels.Count;
	}

	public void LevelComplete()
	{
		if( HasNextLevel() )
		{
			Application.LoadLevel( GetNextLevel() );
		}
		else
		{
			Application.LoadLevel( endGameLevel );
		}
	}

	public void StartGame( int numPlayers )
	{
		NumberOfPlayers = numPlayers;
		StartIntro();
	}

	public void BackToMenu()
	{
		Application.LoadLevel( menulevel );
	}


	public void StartIntro()
	{
		Application.LoadLevel( introAnim );
	}

	public void StartFirstLevel()
	{
		Application.LoadLevel( levels[0] );
	}

	public void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			BackToMenu();
		}
	}
}
