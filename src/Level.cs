/*
 * Registers the first Level as the static instance and shows the title through the dialogue
 * reader. LevelComplete raises onLevelComplete, slows time, waits, restores normal time scale and
 * hands off to Progression.
 */
using UnityEngine;
using System.Collections;

public class Level : MonoBehaviour {
	
	[SerializeField]
	private string levelTitleScript = "Insert Title Here";
	[SerializeField]
	private DialogueScriptReader titleScript;
	[SerializeField]
	private float levelCompleteWait = 3;
	
	private static Level instance = null;
	public static Level Instance
	{
		get
		{
			return instance;
		}
	}
			
	private void Start()
	{
		if (instance == null)
		{
			instance = this;
		}
		
		if (titleScript != null)
		{
			// Converts literal backslash-n sequences from the inspector into real line breaks.
			titleScript.RunScript(levelTitleScript.Replace("\\n", "\n"));
		}
	}
	
	public Delegate onLevelComplete;
	
	public void LevelComplete ()
	{
		// A repeated call restarts the completion sequence instead of running two at once.
		StopAllCoroutines();
		StartCoroutine(LevelCompleteCoroutine());
	}
	
	private IEnumerator LevelCompleteCoroutine ()
	{		
		onLevelComplete.Exec(this);
		
		// Time scale drops by 0.025 per frame, so going from 1 to 0.25 takes about 30 frames.
		while (Time.timeScale > 0.25f)
		{
			Time.timeScale -= 0.025f;
			yield return 0;
		}
	
		// WaitForSeconds counts scaled time, so at scale 0.25 the default wait of 0.75 s lasts
		// about 3 real seconds.
		yield return new WaitForSeconds(levelCompleteWait*0.25F);
		Time.timeScale = 1F;
		if (Progression.GetInstance() == null)
		{
			Debug.LogError ("Progression instance is null");
			yield break;
		}
		Progression.GetInstance().LevelComplete();
	}
}
