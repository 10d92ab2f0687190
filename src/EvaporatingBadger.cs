/*
 * After Start, counts down timeToLive seconds of scaled frame time, then destroys its GameObject.
 */
using UnityEngine;

public class EvaporatingBadger : MonoBehaviour {
	
	[SerializeField]
	private float timeToLive = 4.5f;
	private float timeRemaining;
	
	private void Start ()
	{
		timeRemaining = timeToLive;
	}
	
	private void Update ()
	{
		timeRemaining -= Time.deltaTime;
		
		if (timeRemaining <= 0)
		{
			Destroy (gameObject);
		}
	}
}
