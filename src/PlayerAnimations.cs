/*
 * Holds an Animation reference; its message handlers have empty bodies.
 */
using UnityEngine;

public class PlayerAnimations : MonoBehaviour 
{

	public void Start () 
	{
	}

	[SerializeField] Animation animRoot;

	public void OnKeyPickup()
	{
	}
}
