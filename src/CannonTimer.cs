/*
 * On each enable, starts a loop that waits firstFireDelay, then repeatedly raises onPreFire, waits
 * preFireDelay, raises onFire and waits fireRepeatDelay.
 */
using UnityEngine;
using System.Collections;

public class CannonTimer : MonoBehaviour {
	
	public float firstFireDelay;
	public float preFireDelay;
	public float fireRepeatDelay;
	
	public Delegate onPreFire;
	public Delegate onFire;
	
	public void OnEnable()
	{
		StartCoroutine(TimerCoroutine ());
	}
	
	private IEnumerator TimerCoroutine()
	{
		yield return new WaitForSeconds(firstFireDelay);
		
		while (true)
		{
			onPreFire.Exec(this);
			
			yield return new WaitForSeconds(preFireDelay);
			
			onFire.Exec(this);
			
			yield return new WaitForSeconds(fireRepeatDelay);
		}
	}
}
