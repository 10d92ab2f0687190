using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]

/**
 * Used to provide a constant sound which only plays when the player is present
 */
public class SoundZone : MonoBehaviour 
{

	/**
	 * Sound clip which should play constantly
	 */
	public AudioClip clip;

	/** Original volume of the audio source */
	private float initialVolume;

	/**
	 * Max distance from source to play sound (-1 for no limit)
	 */
	public float maxDistance = 5.0f;

	/** Tracks which players are standing in the sound area */
	private List<GameObject> players = new List<GameObject>();


	/**
	 * Initialises the original volume of the sound
	 */
	void Start()
	{
		initialVolume = gameObject.GetComponent<AudioSource>().volume;
	}


	/**
	 * Called when a player touches the sound zone
	 */
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player" && !players.Contains(other.gameObject)) 
		{
			players.Add (other.gameObject);
			AssessPlayers();
		}
	}


	/**
	 * Called on a frame count where a player remains touching the sound zone
	 */
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player") 
		{
			AssessPlayers();
		}
	}


	/**
	 * Called when a player stops touching the sound zone
	 */
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player" && players.Contains(other.gameObject)) 
		{
			players.Remove (other.gameObject);
			AssessPlayers();
		}
	}


	/**
	 * Runs checks on the closest player and sets the volume of the sound accordingly
	 */
	void AssessPlayers()
	{
		GameObject closestPlayer = null;
		float closestDistance = float.MaxValue;

		// Ensures null references are removed from the player list
		for (int i = 0; i < players.Count; )
		{
			if (players[i] == null)
			{
				players.Remove(players[i]);
			}
			else
			{
				i++;
			}
		}
		
		foreach (GameObject player in players) 
		{
			float distance = Vector3.Distance(player.transform.position, transform.position);
			if (distance < closestDistance)
			{
				closestPlayer = player;
				closestDistance = distance;
			}
		}
		
		if (closestPlayer)
		{
			// Distance exceeds limit - don't play
			if (maxDistance != -1 && closestDistance > maxDistance)
			{
				gameObject.GetComponent<AudioSource>().volume = 0.0f;
			}
			else
			{
				// Play sound
				AudioSource src = gameObject.GetComponent<AudioSource>();
				if (src.isPlaying == false)
				{
					if (clip != null)
					{
						src.clip = clip;
						src.loop = true;
					}
					src.Play();
				} 
				src.volume = initialVolume;
			}
		}
		else
		{
			// No player present - make sure it's muted!
			gameObject.GetComponent<AudioSource>().volume = 0.0f;
		}
	}
}
