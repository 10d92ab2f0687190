/*
 * LevelEnd reports completion to the current Level only once, ignoring later calls;
 * StartFirstLevel forwards to Progression.
 */
using UnityEngine;

public class EndLevelTrigger : MonoBehaviour {
	
	private bool ending = false;
	
	public void LevelEnd()
	{
		if (ending)
		{
			return;
		}
		Level.Instance.LevelComplete();
		
		ending = true;
	}
	
	public void StartFirstLevel()
	{
		Progression.GetInstance().StartFirstLevel();
	}
}
