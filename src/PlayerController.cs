/*
 * Drives the player survivor from input each frame. Escape pauses and resumes through the
 * MenuEvents pause panel, Time.timeScale and AudioListener.pause. When health reaches 0, game over
 * is shown once and control stops. Movement reads the Horizontal and Vertical axes times Speed. It
 * also keeps the trigger it last entered, turns toward a mouse target through the main camera, and
 * takes pickups through its WeaponController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : PlayerBase
{
	private MenuEvents menu;
	private Trigger lastTrigger;
	private bool paused;
	private bool dead;

	void Start ()
	{
		menu = FindObjectOfType<MenuEvents> ();
		// MenuEvents shows the pause panel at Awake so that it sets itself up
		if (menu.pause != null)
			menu.pause.SetActive (false);
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape resumes while paused, but pauses only while time runs and the player lives.
			if (paused)
				Resume ();
			else if (Time.timeScale > 0f && !dead)
				Pause ();
		}

		if (!dead && Health <= 0f)
		{
			// dead is set once, so ShowGameOver runs once.
			dead = true;
			menu.ShowGameOver ();
		}

		if (dead || paused)
			return;

		Vector3 move = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
		// Only input longer than 1 is normalized: (1, 1) has length 1.414 and moves at Speed,
		// while a half push keeps half speed.
		transform.position += (move.magnitude > 1f ? move.normalized : move) * Speed * Time.deltaTime;
	}

	void Pause ()
	{
		paused = true;
		menu.pause.SetActive (true);
		Time.timeScale = 0f;
		AudioListener.pause = true;
		GetComponent<WeaponController> ().SetCursor (false);
	}

	public void Resume ()
	{
		paused = false;
		menu.pause.SetActive (false);
		Time.timeScale = 1f;
		AudioListener.pause = false;
		GetComponent<WeaponController> ().SetCursor (true);
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.GetComponent<Trigger> () != null)
			lastTrigger = other.GetComponent<Trigger> ();
	}

	void OnTriggerExit (Collider other)
	{
		// Leaving some other trigger keeps the last one.
		if (other.GetComponent<Trigger> () == lastTrigger)
			lastTrigger = null;
	}

	public Trigger GetLastTrigger ()
	{
		return lastTrigger;
	}

	public GameObject GetHUD ()
	{
		return menu.hud;
	}

	// The label in the outline colour a pixel around, then in the text colour
	public void DrawOutline (Rect r, string text, GUIStyle style, Color outline, Color color)
	{
		Color old = style.normal.textColor;
		style.normal.textColor = outline;
		for (int x = -1; x <= 1; x++)
			for (int y = -1; y <= 1; y++)
				if (x != 0 || y != 0)
					GUI.Label (new Rect (r.x + x, r.y + y, r.width, r.height), text, style);
		style.normal.textColor = color;
		GUI.Label (r, text, style);
		style.normal.textColor = old;
	}

	// The target is followed from the main camera down to the player's height, and the player turns
	// toward that point by at most maxTurn degrees a call; the two flags are not read.
	public void LookAtMouse (GameObject target, float maxTurn, bool unused1, bool unused2)
	{
		Vector3 eye = Camera.main.transform.position;
		Vector3 ray = target.transform.position - eye;
		// A target level with or above the camera never meets the player's height, and a ray.y of
		// 0 would divide by zero.
		if (ray.y >= 0f)
			return;
		// Example: eye (0, 14, -8), target (0, 0, 2), player at height 0: ray (0, -14, 10), factor
		// 1, point (0, 0, 2).
		Vector3 look = eye + ray * ((transform.position.y - eye.y) / ray.y) - transform.position;
		look.y = 0f;
		if (look != Vector3.zero)
			transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.LookRotation (look), maxTurn);
	}

	protected override void TakeItem (int type)
	{
		WeaponController weapons = GetComponent<WeaponController> ();
		if (type == (int)Item.ItemClassType.AmmoBox)
		{
			weapons.FillWeapons ();
			return;
		}
		weapons.EnableWeapon (type);

		int held = 0;
		foreach (WeaponController.Weapon w in weapons.Weapons)
			if (w.Enabled)
				held++;
		// QHint is set once two or more weapons are enabled.
		if (held > 1)
			GameController.QHint = true;
	}

	protected override bool IsReloading ()
	{
		return GetComponent<WeaponController> ().IsWeaponReloading ();
	}

	protected override Image GetHealBar ()
	{
		return GetComponent<WeaponController> ().GetReloadBar ();
	}
}
