/*
 * Destroys the whole GameObject this component is on; it can be called from an event.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour
{
	public void DoDestroyMe()
	{
		Destroy( gameObject );
	}
}
