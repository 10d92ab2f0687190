/*
 * Polls this player's axes and action button each frame and broadcasts them as ApplyInput to this
 * object and its children.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour 
{

	[SerializeField] int inputId;

	/// <summary>
	/// Axis names come from the id, so inputId 2 reads "P2_Horizontal".
	/// </summary>
	string HorizontalAxis { get { return "P" + inputId + "_Horizontal"; } }
	string VerticalAxis { get { return "P" + inputId + "_Vertical"; } }
	string ActionButton { get { return "P" + inputId + "_Action"; } }

	// Update is called once per frame
	public void Update () 
	{
		PlayerInputData data;
		data.movement = new Vector2(	Input.GetAxisRaw(HorizontalAxis),
										Input.GetAxisRaw(VerticalAxis)	);
		// True only on the frame the button goes down.
		data.action = Input.GetButtonDown( ActionButton );

		BroadcastMessage( "ApplyInput", data );
	}

	public void SetInputId( int id )
	{
		inputId = id;
	}
}
