/*
 * Loops the movie texture used by this object's UI Image material.
 */
using UnityEngine;

public class MainMenuVideo : MonoBehaviour {




	void Start()
	{
		MovieTexture tex = (MovieTexture)GetComponent<UnityEngine.UI.Image> ().material.mainTexture;
		tex.loop = true;
		tex.Play ();
	}

	void Update()
	{
	
	}
}
