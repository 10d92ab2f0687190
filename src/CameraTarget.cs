/*
 * Keeps a static registry of enabled targets: each target adds itself on enable and removes itself
 * on disable, and Targets returns a copied array.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraTarget : MonoBehaviour {
	
	private static List<CameraTarget> targets = new List<CameraTarget>();
	
	public static CameraTarget[] Targets
	{
		get
		{
			return targets.ToArray();
		}
	}
	
	private void OnEnable()
	{
		targets.Add(this);
	}
	
	private void OnDisable()
	{
		targets.Remove(this);
	}
}
