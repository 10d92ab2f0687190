/*
 * A single key registered statically in Start. A Player-tagged object touching its trigger becomes
 * the owner, and each physics step the key is held above the owner at height 1.2. When the owner
 * is destroyed, the key drops to height 0 and onDrop fires.
 */
using UnityEngine;

public class Key : MonoBehaviour {

	public Delegate onPickup;
	public Delegate onDrop;
	
	private GameObject owner;
	private bool hasOwner = false;
	
	private static Key theKey;
	
	public static Key GetKey()
	{
		return theKey;
	}
	
	public bool HasOwner()
	{
		return hasOwner;
	}
	
	private void Start()
	{
		if (theKey != null)
		{
			// A second key logs this error but still replaces the registered one.
			Debug.LogError ("A key already exists... THERE CAN ONLY BE ONE!");
		}
		theKey = this;
	}	
	
	private void FixedUpdate()
	{
		if (hasOwner)
		{
			// A destroyed owner compares equal to null, which is how a drop is detected.
			if (owner == null)
			{
				hasOwner = false;
				Vector3 pos = transform.position;
				pos.y = 0;
				transform.position = pos;
				onDrop.Exec(this);
			}
			else
			{
				Vector3 targetLocation = owner.transform.position;
				targetLocation.y = 1.2f;
				transform.position = targetLocation;
			}
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (hasOwner)
		{
			return;
		}
		
		GameObject who = other.gameObject;
	
		if (who.tag == "Player")
		{
			owner = who;
			hasOwner = true;
			owner.SendMessage("OnKeyPickup");
			onPickup.Exec(this);
		}
	}
}
