/*
 * Scales the playback speed of the animation's default clip by how fast the rigidbody moves along
 * its facing direction, and starts the clip again whenever it is not playing.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {
	
	#region Editor assigned variables

	[SerializeField]
	private Animation animRoot;
	
	[SerializeField]
	private float minAnimSpeed;
	[SerializeField]
	private float maxAnimSpeed = 1;

	[SerializeField]
	private float minMoveSpeed;
	[SerializeField]
	private float maxMoveSpeed = 1;
	
	#endregion
		
	#region Monobehaviour electric boogaloo
	
	public void Update()
	{
		if (rigidbody == null)
		{
			return;
		}
		
		if (animRoot == null)
		{
			return;
		}
		
		if (animRoot.clip == null)
		{
			return;
		}
		
		float projDir = Vector3.Dot(rigidbody.velocity, transform.forward);
		
		// Forward speed is mapped linearly from minMoveSpeed..maxMoveSpeed onto 0..1 and clamped.
		// With the defaults 0 and 1, a forward speed of 0.4 gives 0.4, and moving backward gives
		// 0.
		float moveRatio = Mathf.Clamp01((projDir-minMoveSpeed)/(maxMoveSpeed-minMoveSpeed));
		
		animRoot[animRoot.clip.name].speed = Mathf.Lerp(minAnimSpeed, maxAnimSpeed, moveRatio);
		
		if (!animRoot.isPlaying)
		{
			animRoot.Play();
		}
	}
	
	public void OnDrawGizmos()
	{
	}
	
	#endregion
}
