/*
 * One frame of a player's input, filled by PlayerInput and broadcast to ApplyInput: the movement
 * axes and whether the action button went down.
 */
using UnityEngine;

public struct PlayerInputData
{
	public Vector2 movement;
	public bool action;
}
