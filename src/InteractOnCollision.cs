/*
 * On any collision, asks the other object to run DoInteraction and ignores objects without one.
 */
using UnityEngine;

public class InteractOnCollision : MonoBehaviour {
	
	void OnCollisionEnter (Collision col)
	{
		col.gameObject.SendMessage("DoInteraction", SendMessageOptions.DontRequireReceiver);
	}
}
