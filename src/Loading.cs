/*
 * Shows a full-screen overlay while the game is held still, then fades the overlay out, or fades
 * it back in on request. Enable starts a countdown from LoadingTime and can freeze time.
 * LateUpdate lowers the countdown each frame and fades the root Image and child Images and Texts
 * once it reaches 1. It then restores full alpha, resumes time, clears GameController.Loading and
 * hides the object. FadeIn instead counts up from zero and never hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

	public float LoadingTime=7f;

	private float loading_time;

	private bool stop = true;
	private bool fadeIn;

	void Start()
	{
		// Cleared first; the countdown in LateUpdate sets the flag again while it runs.
		GameController.Loading = false;
        Enable();
	}

	public void Enable(bool stop_game=true)
	{
		stop=stop_game;
		if (stop_game) {
			Time.timeScale = 0f;
		}	
		this.gameObject.SetActive (true);
		loading_time = LoadingTime;
		fadeIn = false;
	}

	public void FadeIn()
	{
		stop=true;
		this.fadeIn = true;
		loading_time = 0;
		this.gameObject.SetActive (true);
	}

	void LateUpdate()
	{
		
		// After Enable(false) no countdown runs, so the overlay simply stays shown.
		if (!stop)
			return;

		if (!fadeIn) {
			if (loading_time > 0) {
				Time.timeScale = 0;
				GameController.Loading = true;
			
				// The step is a fixed 0.1 per frame, not deltaTime, so it still advances while
				// timeScale is 0. With the default 7, the countdown lasts about 70 frames, and the
				// last 10 of them fade.
				loading_time -= 0.1f;
				if (loading_time <= 1) {
					Color temp = GetComponent<Image> ().color;
					GetComponent<Image> ().color = new Color (temp.r, temp.g, temp.b, loading_time);
				
					for (int i = 0; i < transform.childCount; i++) {
						if (transform.GetChild (i).GetComponent<Image> () != null) {
		
							temp = transform.GetChild (i).GetComponent<Image> ().color;
							transform.GetChild (i).GetComponent<Image> ().color = new Color (temp.r, temp.g, temp.b, loading_time);
						}
						if (transform.GetChild (i).GetComponent<Text> () != null) {
						
							temp = transform.GetChild (i).GetComponent<Text> ().color;
							// Text fades to a tenth of the Image alpha, so 0.5 gives 0.05.
							transform.GetChild (i).GetComponent<Text> ().color = new Color (temp.r, temp.g, temp.b, loading_time * 0.1f);
						}
					
					}
				}
			} else {
			
				// At zero, alpha goes back to 1 before the overlay is hidden, so the next Enable
				// starts opaque.
				Color temp = GetComponent<Image> ().color;
				GetComponent<Image> ().color = new Color (temp.r, temp.g, temp.b, 1);
				for (int i = 0; i < transform.childCount; i++) {
					if (transform.GetChild (i).GetComponent<Image> () != null) {
		
						temp = transform.GetChild (i).GetComponent<Image> ().color;
						transform.GetChild (i).GetComponent<Image> ().color = new Color (temp.r, temp.g, temp.b, 1);
					}
					if (transform.GetChild (i).GetComponent<Text> () != null) {
						
						temp = transform.GetChild (i).GetComponent<Text> ().color;
						transform.GetChild (i).GetComponent<Text> ().color = new Color (temp.r, temp.g, temp.b, 1);
					
					}
					
				}
				Time.timeScale = 1;
				GameController.Loading = false;
			
				loading_time = LoadingTime;
				this.gameObject.SetActive (false);
			}
		} 
		else 
		{
			// Alpha follows the counter upward. Once it reaches LoadingTime the overlay stays
			// shown and GameController.Loading stays true.
			if (loading_time < LoadingTime)
			{
				GameController.Loading = true;
				loading_time += 0.1f;
			
				Color temp = GetComponent<Image> ().color;
				GetComponent<Image> ().color = new Color (temp.r, temp.g, temp.b, loading_time);
				for (int i = 0; i < transform.childCount; i++) {
					if (transform.GetChild (i).GetComponent<Image> () != null) {
				
						temp = transform.GetChild (i).GetComponent<Image> ().color;
						transform.GetChild (i).GetComponent<Image> ().color = new Color (temp.r, temp.g, temp.b, loading_time);
					}
					if (transform.GetChild (i).GetComponent<Text> () != null) {
					
						temp = transform.GetChild (i).GetComponent<Text> ().color;
						transform.GetChild (i).GetComponent<Text> ().color = new Color (temp.r, temp.g, temp.b, loading_time);
					}
					
				}
			}
		}
	}
}
