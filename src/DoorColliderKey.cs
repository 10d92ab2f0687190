/*
 * Opens the door automatically while the single Key has an owner and closes it once the key is
 * dropped, checking each physics step. Opening and closing flip the collider's trigger flag,
 * message the collected visuals, and raise onOpened or onClosed. Closing waits while a blockingTag
 * collider is inside. Start disables the nearest waypoint into this class's own static list, and
 * DoInteraction only raises onCantOpen.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class DoorColliderKey : MonoBehaviour
{
	public Delegate onOpened;
	public Delegate onClosed;
	public Delegate onCantOpen;
	
	[SerializeField]
	string blockingTag = "Player";
	
	/// <summary>
	/// FixedUpdate compares this with the key's ownership, so Open and Close each run once per
	/// change.
	/// </summary>
	private bool open = false;
	
	private Waypoint myWaypoint;
	private static List<Waypoint> doorWaypoints = new List<Waypoint>();
	private static void AddWaypoint(Waypoint aWaypoint) { if (!doorWaypoints.Contains(aWaypoint)) {doorWaypoints.Add(aWaypoint);}; }
	public static bool IsDoorWaypoint(Waypoint aWaypoint) { return (doorWaypoints.Contains(aWaypoint)); }
	
	[SerializeField]
	private string doorVisualTag = "Door_Visual_Key";
	
	private List<GameObject> visuals = new List<GameObject>();
	private List<Collider> blockedBy = new List<Collider>();
	
	private void Start()
	{
		myWaypoint = Navigation.GetNearestNode(transform.position);
		if (myWaypoint != null) 
		{
			myWaypoint.Enabled = false;
			AddWaypoint(myWaypoint);
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		blockedBy.RemoveAll(m => m == null);
		if (other.tag == blockingTag && !blockedBy.Contains(other))
		{
			blockedBy.Add(other);
		}
	
		if (other.tag == doorVisualTag)
		{
			visuals.Add(other.gameObject);
		}
		
		if(other.tag == "Key")
		{
			// A Key-tagged object entering the trigger disables this component, which stops
			// FixedUpdate and freezes the door in its current state.
			enabled = false;
		}
	}
	
	private void OnTriggerExit(Collider other)
	{	
		blockedBy.RemoveAll(m => m == null);
		blockedBy.Remove(other);
	}
	
	private bool IsBlocked
	{
		get
		{
			return blockedBy.Count > 0;
		}
	}
	
	private void FixedUpdate()
	{
		if(Key.GetKey() == null)
		{
			// This logs on every physics step while no key exists.
			Debug.Log ("You don't have a key in this world! The players might not be able to exit through the special door");
			return;
		}
		bool keyAvailable = Key.GetKey().HasOwner();
		
		if (keyAvailable != open)
		{
			if (keyAvailable)
			{ 
				Open();
			}
			else
			{
				// You can't close an open door on someone unless you're a terrible person
				if (!IsBlocked) 
				{
					Close();
				}
			}
		}
	}
	
	private void Open()
	{
		open = true;
		// Open and Close toggle the flag rather than set it, so they depend on alternating calls,
		// which the open flag enforces.
		collider.isTrigger = !collider.isTrigger;
		foreach (GameObject g in visuals)
		{
			g.SendMessage("Open");
		}
		onOpened.Exec(this);
	}
		
	private void Close()
	{
		open = false;
		collider.isTrigger = !collider.isTrigger;
		foreach (GameObject g in visuals)
		{
			g.SendMessage("Close");
		}
		onClosed.Exec(this);
	}

	public void DoInteraction()
	{
		onCantOpen.Exec(this);
	}
}
