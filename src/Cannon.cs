/*
 * Fires by instantiating prefab at root's pose, or at this object's pose when root is unset. If
 * the new object has a rigidbody, it gets a world-space impulse of force. Then onFired is raised.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {
	
	[SerializeField]
	private GameObject prefab;
	[SerializeField]
	private Transform root;
	
	public Vector3 force;
	
	public Delegate onFired;
	
	public void DoFireCannon()
	{
		Transform srcInfo = (root == null ? transform : root);
		
		GameObject obj = (GameObject) Instantiate(prefab, srcInfo.position, srcInfo.rotation);
		if (obj && obj.rigidbody)
		{
			obj.rigidbody.AddForce(force, ForceMode.Impulse);
		}
		
		onFired.Exec(this);
	}
}
