/*
 * Gives the default animation clip a random playback speed between minSpeed and maxSpeed on start.
 */
using UnityEngine;

public class RandomAnimRate : MonoBehaviour 
{
	[SerializeField]
	private float minSpeed = 0.75f;
	
	[SerializeField]
	private float maxSpeed = 1.25f;	

	// Use this for initialization
	public void Start () 
	{
		animation[animation.clip.name].speed = Random.Range(minSpeed, maxSpeed);
	}

}
