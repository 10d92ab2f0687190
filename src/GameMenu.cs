using UnityEngine;

public class GameMenu : MonoBehaviour {
	
	private bool paused = false;
	
	private float timeScaleToRestore = 1;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Debug.Log ("Paused!");
			TogglePaused();
		}
	}
	
	private void TogglePaused()
	{
		paused = !paused;
		if (paused)
		{
			timeScaleToRestore = Time.timeScale;
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = timeScaleToRestore;
		}
	}
}
