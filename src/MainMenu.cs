/*
 * Unpauses audio, resumes normal time and shows the cursor on start.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	void Start()
	{
		AudioListener.pause = false;
		Time.timeScale = 1f;
		Cursor.visible = true;

	}

	void Update()
	{
	
	}
}
