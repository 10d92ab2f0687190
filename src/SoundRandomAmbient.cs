using UnityEngine;

[RequireComponent(typeof(AudioSource))]
	
/**
 * Used to trigger sounds at random intervals with a random pitch
 */
public class SoundRandomAmbient : MonoBehaviour 
{
	
	/**
	 * Possible sound clips to play, one will be picked at random
	 */
	public AudioClip[] clips;

	/**
	 * The amount by which the sound randomly changes pitch upon playing
	 */
	public float pitchShift = 0.3f;

	/**
	 * The minimum time between plays in seconds
	 */
	public float minDelay = 3.0f;
	
	/**
	 * The max time between plays in seconds
	 */
	public float maxDelay = 15.0f;

	/** The time remaining before the sound will be triggered */
	private float delayRemaining;

	/** The original pitch of the sound clip */
	private float initialPitch;
	
	/** Flags if the script is enabled */
	private bool active = false;
	
	
	/**
	 * Counts down till the next sound should be played
	 */
	void Update()
	{
		AudioSource src = gameObject.GetComponent<AudioSource>();
		if (active == true)
		{
			if(src.isPlaying == false)
			{
				delayRemaining -= Time.deltaTime;
				
				if (delayRemaining < 0.0f)
				{
					PlayAudioClip();
					ChooseNextDelay();
				}
			}
		}
	}
	
	
	/**
	 * Initialises the value for a random pitch, and picks a random delay
	 */
	void Start()
	{
		initialPitch = gameObject.GetComponent<AudioSource>().pitch;
		ChooseNextDelay();
	}
	
	
	/**
	 * Called to pick a new random time delay
	 */
	void ChooseNextDelay()
	{
		delayRemaining = Random.Range(minDelay, maxDelay);
	}
	
	
	/**
	 * Called to start triggering random audio clips at random intervals
	 */
	public void Activate()
	{
		active = true;
	}
	
	
	/**
	 * Called to stop triggering random audio clips
	 */
	public void Deactivate()
	{
		active = false;
	}
	
	
	/**
	 * Called to play a random audio clip at a random pitch
	 */
	void PlayAudioClip()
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
