/*
 * Drives a vertical menu from player one's input: each frame the stick or key moves a clamped
 * index into options, and a press of action or Return confirms it. Options are told of changes by
 * broadcast messages (OnFocus, OnLoseFocus, OnSelected, OnNotSelected), so each option's own
 * components react.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public GameObject[] options;
	public int currentOption = 0;
	float lastVertical = 0;

	public void Start()
	{
		// Forcing is needed here because old and new index are equal at start, so without it the
		// first option would never receive OnFocus.
		SetSelection( currentOption, true );
	}

	public void Update()
	{
		Update_ChangeSelection();
		Update_Select();
	}

	void Update_Select()
	{
		if( Input.GetButtonDown("P1_Action") || Input.GetKeyDown( KeyCode.Return ) )
		{
			if( options[currentOption] )
				options[currentOption].BroadcastMessage( "OnSelected" );

			// Every option other than the chosen one is told OnNotSelected, so the whole menu
			// learns of the choice in one press.
			for( int i = 0; i < options.Length; i++ )
			{
				if( i != currentOption )
					options[i].BroadcastMessage( "OnNotSelected" );
			}

		}
	}

	// A held stick or key moves the selection once, when it is pushed.
	void Update_ChangeSelection()
	{
		int selection = currentOption;
		float vertical = Input.GetAxis( "P1_Vertical" );
		// Positive vertical (up) lowers the index; it only fires when the previous frame was at
		// rest, so holding up moves one step.
		if( vertical > Mathf.Epsilon && lastVertical <= Mathf.Epsilon )
			selection--;

		if( vertical < -Mathf.Epsilon && lastVertical >= -Mathf.Epsilon )
			selection++;

		lastVertical = vertical;
		SetSelection( selection );
	}

	void SetSelection( int newSelection, bool force = false )
	{
		int oldSelection = currentOption;
		// Clamping keeps the index in range: pressing up at index 0 gives -1, clamped back to 0,
		// so no messages are sent.
		currentOption = Mathf.Clamp( newSelection, 0, options.Length-1 );

		if( oldSelection != currentOption || force )
		{
			if( options[oldSelection] )
				options[oldSelection].BroadcastMessage( "OnLoseFocus" );

			if( options[currentOption] )
				options[currentOption].BroadcastMessage( "OnFocus" );
		}
	}


}
