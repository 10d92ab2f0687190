/*
 * Receives the menu's broadcasts, scales itself up 1.25 times while focused with iTween, and
 * passes each event on through its Delegate hooks. It also forwards game start and reset to the
 * Progression singleton.
 */
using UnityEngine;
using System;

public class MainMenuOption : MonoBehaviour
{
#region MessageSystem
	public Delegate onFocus;
	public Delegate onLoseFocus;
	public Delegate onSelected;
	public Delegate onNotSelected;
#endregion
	public bool doScale = true;

	private Vector3 baseScale;

	public void Start()
	{
		// Captured once so focus and loss of focus tween relative to the authored scale rather
		// than compounding.
		baseScale = transform.localScale;
	}

	public void OnFocus()
	{
		if( doScale ) iTween.ScaleTo( gameObject, baseScale * 1.25f, 0.5f );
		onFocus.Exec(this);
	}

	public void OnLoseFocus()
	{
		if( doScale ) iTween.ScaleTo( gameObject, baseScale * 1f, 0.5f );
		onLoseFocus.Exec(this);
	}

	public void OnSelected()
	{
		onSelected.Exec(this);
	}

	public void OnNotSelected()
	{
		onNotSelected.Exec(this);
	}

	public void StartGame( int numberOfPlayers )
	{
		Progression.GetInstance().StartGame(numberOfPlayers);
	}

	public void ResetGame()
	{
		Progression.GetInstance().BackToMenu();
	}

}
