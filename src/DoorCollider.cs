/*
 * Toggles a door between solid and passable by flipping its collider's trigger flag on each
 * DoInteraction, unless a collider with a blocking tag is inside. Start disables the nearest
 * navigation waypoint and records it in a static list shared by every DoorCollider, which
 * IsDoorWaypoint queries. Overlapping objects with the visual tag are collected and sent Open or
 * Close through SendMessage, followed by onOpened or onClosed.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class DoorCollider : MonoBehaviour {
		
	[SerializeField]
	List<string> blockingTags = new List<string>(new string[]{"Player", "Badger", "Key"});
	
	private Waypoint myWaypoint;
	/// <summary>
	/// AddWaypoint keeps this shared list free of duplicates.
	/// </summary>
	private static List<Waypoint> doorWaypoints = new List<Waypoint>();
	private static void AddWaypoint(Waypoint aWaypoint) { if (!doorWaypoints.Contains(aWaypoint)) {doorWaypoints.Add(aWaypoint);}; }
	public static bool IsDoorWaypoint(Waypoint aWaypoint) { return (doorWaypoints.Contains(aWaypoint)); }
	
	[SerializeField]
	private string doorVisualTag = "Door_Visual";
	
	private List<GameObject> visuals = new List<GameObject>();
	private List<Collider> blockedBy = new List<Collider>();
	
	public Delegate onOpened;
	public Delegate onClosed;
	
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
		// Blocking colliders are tracked only while trigger events arrive, and each is stored at
		// most once.
		if (blockingTags.Contains(other.tag) && !blockedBy.Contains(other))
		{
			blockedBy.Add(other);
		}
		
		if (other.tag == doorVisualTag)
		{
			visuals.Add(other.gameObject);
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
	
	public void DoInteraction()
	{
		if (IsBlocked)
		{
			return;
		}
		
		// The flag itself holds the door's state: isTrigger true means open and passable, false
		// means closed and solid.
		collider.isTrigger = !collider.isTrigger;
		if (!collider.isTrigger)
		{
			foreach (GameObject g in visuals)
			{
				g.SendMessage("Close");
			}
			
			onClosed.Exec(this);
		}
		else
		{
			foreach (GameObject g in visuals)
			{
				g.SendMessage("Open");
			}
			
			onOpened.Exec(this);
		}
	}
}
