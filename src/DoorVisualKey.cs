/*
 * Plays the "open" or "close" clip on animRoot, reached through SendMessage from the key-operated
 * door.
 */
using UnityEngine;

public class DoorVisualKey : MonoBehaviour {
	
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
