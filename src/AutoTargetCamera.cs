/*
 * Each late frame, eases the camera horizontally toward the average position of all enabled camera
 * targets, keeping its height unchanged.
 */
using UnityEngine;

public class AutoTargetCamera : MonoBehaviour {
	
	[SerializeField]
	float blendRate = 3f;
	
	public void LateUpdate()
	{
		if (CameraTarget.Targets.Length == 0)
		{
			return;
		}
		
		Vector3 averagePos = Vector3.zero;
		foreach (CameraTarget t in CameraTarget.Targets)
		{
			averagePos += t.transform.position;
		}
		averagePos /= CameraTarget.Targets.Length;
		averagePos.y = transform.position.y;
		
		// The lerp factor is blendRate times frame time, so at 3 and 0.02 s each frame closes 6%
		// of the remaining gap.
		transform.position = Vector3.Lerp(transform.position, averagePos, blendRate * Time.deltaTime);
	}
}
