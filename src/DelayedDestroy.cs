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
		gameObject.gameObject.GetComponent<WanderingBadger>().SetDead ();
		yield return new WaitForSeconds(delay);
		gameObject.gameObject.GetComponent<DestroyMe>().DoDestroyMe();
	}
}
