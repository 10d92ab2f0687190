using UnityEngine;

[RequireComponent(typeof(AudioSource))]

/**
 * Used to trigger a sound on collision with the player
 */
public class SoundEvent : MonoBehaviour 
{

	/**
	 * Sound clips which should play upon collision, one will be picked at random
	 */
	public AudioClip[] clips;
	
	/**
	 * The amount by which the sound randomly changes pitch upon playing
	 */
	public float pitchShift = 0.3f;

	/** The original pitch of the sound clip */
	private float initialPitch;
	
	
	/**
	 * Initialises the sound event
	 */
	void Start()
	{
		initialPitch = gameObject.GetComponent<AudioSource>().pitch;
	}

	
	/**
	 * Called upon collision with a player
	 */
	void OnTriggerEnter(Collider other)
	{
		AudioSource src = gameObject.GetComponent<AudioSource>();
		if (other.gameObject.tag == "Player") 
		{
			int index = Random.Range(0, clips.Length);
			AudioClip clip = clips[index];
			src.pitch = initialPitch + Random.Range(-pitchShift, pitchShift);
			src.clip = clip;
			src.Play();
		}
	}

}
