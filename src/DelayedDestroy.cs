/*
 * Marks the WanderingBadger dead at once, then after delay seconds asks DestroyMe to remove the
 * object; both components must be on the same object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(WanderingBadger))]
[RequireComponent(typeof(DestroyMe))]
public class DelayedDestroy : MonoBehaviour {
	
	public float delay = 1.5f;
		
	public void DoDelayedDestroy()
	{
		StartCoroutine(Delayer());
	}
	
	private IEnumerator Delayer()
	{
		GetComponent<WanderingBadger>().SetDead ();
		yield return new WaitForSeconds(delay);
		GetComponent<DestroyMe>().DoDestroyMe();
	}
}
