/*
 * Plays the "open" or "close" clip on animRoot; DoorCollider reaches these methods through
 * SendMessage.
 */
using UnityEngine;

public class DoorVisual : MonoBehaviour {
	
	[SerializeField]
	Animation animRoot;

	public void Open ()
	{
		animRoot.Play("open");
	}
	
	public void Close()
	{
		animRoot.Play ("close");
	}
}
