using UnityEngine;

[RequireComponent(typeof(AudioSource))]

	/**
 * Used to trigger a sound on call with a random pitch
 */
public class SoundTrigger : MonoBehaviour 
{
	
	/**
	 * Sound clips which should play, one will be picked at random
	 */
	public AudioClip[] clips;
	
	/**
	 * The amount by which the sound randomly changes pitch upon playing
	 */
	public float pitchShift = 0.3f;
	
	/** The original pitch of the sound clip */
	private float initialPitch;
	
	
	/**
	 * Initialises the original pitch of the sound
	 */
	void Start()
	{
		initialPitch = gameObject.GetComponent<AudioSource>().pitch;
	}		
	
	
	/**
	 * Call to play a random audio clip at a random pitch
	 */
	public void PlayAudioClip()
	{
		if (clips.Length > 0)
		{	
			AudioSource src = gameObject.GetComponent<AudioSource>();
			int index = Random.Range(0, clips.Length);
			AudioClip clip = clips[index];
			if (clip != null)
			{
				src.pitch = initialPitch + Random.Range(-pitchShift, pitchShift);
				src.clip = clip;
				src.Play();
			}
		}
	}
}
