/*
 * Reads stored choices from PlayerPrefs at Awake, applies them to Unity's quality and audio
 * settings and the static effect flags, then copies them into the controls. Each public setter
 * applies one change and saves it under the key Awake reads, so it is restored at the next
 * startup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour {

	public Dropdown VSync;
	public Dropdown TextureQuality;
	public Dropdown Antialiasing;
	public Dropdown ShadowQuality;
	public Dropdown ColorCorrection;
	public Dropdown FilmicGrain;
	public Slider SoundVolume;

	/// <summary>
	/// Static, so other code can read these switches without a reference to the menu; Awake
	/// replaces these defaults with stored choices.
	/// </summary>
	public static bool colorCorrection = true;
	public static bool filmicGrain = true;
	public static bool antialiasing = true;

	void Awake () {
		QualitySettings.vSyncCount = PlayerPrefs.GetInt ("VSync", 0);
		QualitySettings.masterTextureLimit = PlayerPrefs.GetInt ("TextureQuality", 0);
		// Stored ints map directly to the ShadowResolution enum, so the default 1 is Medium.
		QualitySettings.shadowResolution = (ShadowResolution)PlayerPrefs.GetInt ("ShadowQuality", 1);
		// On/off choices are stored as dropdown indexes, and only 1 means on.
		colorCorrection = PlayerPrefs.GetInt ("ColorCorrection", 1) == 1;
		filmicGrain = PlayerPrefs.GetInt ("FilmicGrain", 1) == 1;
		antialiasing = PlayerPrefs.GetInt ("Antialiasing", 0) == 1;
		AudioListener.volume = PlayerPrefs.GetFloat ("SoundVolume", 1);

		VSync.value = QualitySettings.vSyncCount;
		TextureQuality.value = QualitySettings.masterTextureLimit;
		Antialiasing.value = PlayerPrefs.GetInt ("Antialiasing", 0);
		ShadowQuality.value = (int)QualitySettings.shadowResolution;
		ColorCorrection.value = PlayerPrefs.GetInt ("ColorCorrection", 1);
		FilmicGrain.value = PlayerPrefs.GetInt ("FilmicGrain", 1);
		SoundVolume.value = AudioListener.volume;
	}

	void Start () {
		// Runs after Awake has filled the controls, so the menu is hidden with its values already
		// set.
		gameObject.SetActive (false);
	}

	public void SetVSync (int value) {
		QualitySettings.vSyncCount = value;
		PlayerPrefs.SetInt ("VSync", value);
	}

	public void SetTextureQuality (int value) {
		QualitySettings.masterTextureLimit = value;
		PlayerPrefs.SetInt ("TextureQuality", value);
	}

	public void SetAntialiasing (int value) {
		antialiasing = value == 1;
		PlayerPrefs.SetInt ("Antialiasing", value);
		FindObjectOfType<UnityStandardAssets.ImageEffects.Antialiasing> ().enabled = antialiasing;
	}

	public void SetShadowQuality (int value) {
		QualitySettings.shadowResolution = (ShadowResolution)value;
		PlayerPrefs.SetInt ("ShadowQuality", value);
	}

	public void SetColorCorrection (int value) {
		colorCorrection = value == 1;
		PlayerPrefs.SetInt ("ColorCorrection", value);
		FindObjectOfType<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion> ().enabled = colorCorrection;
	}

	public void SetFilmicGrain (int value) {
		filmicGrain = value == 1;
		PlayerPrefs.SetInt ("FilmicGrain", value);
		FindObjectOfType<UnityStandardAssets.ImageEffects.NoiseAndGrain> ().enabled = filmicGrain;
	}

	public void SetVolume (float value) {
		// The slider value becomes the global listener volume, where 0 is silent and 1 is full.
		AudioListener.volume = value;
		PlayerPrefs.SetFloat ("SoundVolume", value);
	}

	void Update () {
	
	}
}
