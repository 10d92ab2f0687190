/*
 * Instantiates the given prefab with no rotation at root's position, or at this object's position
 * when root is unset.
 */
using UnityEngine;

public class CreateInstance : MonoBehaviour {
	
	[SerializeField]
	Transform root;
	
	public void DoCreateInstance (GameObject prefab)
	{
		Transform srcInfo = (root == null ? transform : root);
		
		Instantiate(prefab,srcInfo.position, Quaternion.identity);
	}
}
