/*
 * Spawns one randomly chosen prefab half a unit above root, or above this object when root is
 * unset, using that transform's rotation; it does nothing when the list is empty.
 */
using UnityEngine;

public class CreateRandomInstance : MonoBehaviour {
	
	[SerializeField]
	private Transform root;
	[SerializeField]
	private GameObject[] prefabs = new GameObject[0];
	
	public void DoCreateRandomInstance()
	{
		if (prefabs.Length == 0)
		{
			return;
		}
		
		Transform srcInfo = (root == null ? transform : root);
		
		Instantiate(prefabs[Random.Range(0,prefabs.Length)], srcInfo.position + Vector3.up * 0.5f, srcInfo.rotation);
	}
}
