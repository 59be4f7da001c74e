/*
 * Opens the gates once when the player is at this trigger and presses E, then starts a zombie wave
 * from the given spawners. The opened flag makes the press one-time and also stops the on-screen
 * prompt from being drawn. The switch sound, the gate sound, the gate animation and the wave are
 * staggered with Invoke.
 */
using UnityEngine;

public class Canals01Switcher : Trigger
{
	public Animator Gates;
	bool opened;
	public ZombieSpawner[] Spawners;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (!opened && GameController.Player != null) {
			// Only the trigger the player last touched reacts, so other triggers in the scene
			// ignore the same key press.
			if (GameController.Player.GetLastTrigger () == this && Input.GetKeyDown (KeyCode.E)) {
				GetComponent<AudioSource> ().Play ();
				Invoke ("GatesSound", .5f);
				Gates.SetTrigger ("Open");
				opened = true;
				// The wave starts 2.2 seconds after the press, and the gate sound plays at 0.5
				// seconds.
				Invoke ("StartInfection", 2.2f);
				// Removing the Outline component takes the highlight off the used switch.
				Destroy (GetComponent<Outline> ());
			}	
		}
	}

	void GatesSound ()
	{
		Gates.GetComponent<AudioSource> ().Play ();
	}

	void StartInfection ()
	{
		FindObjectOfType<ZombieSpawnController> ().ForceInfection (Spawners, 30, 70, 0, false);
	}

	void OnGUI ()
	{
		if (!opened && GameController.Player != null) {
			GUI.skin = GameController.Player.GUIInfo.DrawSkin;
			// GUI rectangles are measured from the top of the screen and screen points from the
			// bottom, hence Screen.height minus screenPos.y. Every label sits 102 pixels above the
			// switch.
			Vector3 screenPos = Camera.main.WorldToScreenPoint (transform.position);
			GUIStyle fontStyle = new GUIStyle (GameController.Player.GUIInfo.DrawSkin.label);
			fontStyle.alignment = TextAnchor.MiddleLeft;
			GUIStyle fontStyleR = new GUIStyle (GameController.Player.GUIInfo.DrawSkin.label);
			fontStyleR.alignment = TextAnchor.MiddleRight;

			if (GameController.Player.GetLastTrigger () == this) {
				GameController.Player.DrawOutline (new Rect (screenPos.x - 100, Screen.height - screenPos.y - 102, 230, 48), "Press", fontStyle, Color.black, Color.white);
				GameController.Player.DrawOutline (new Rect (screenPos.x - 110, Screen.height - screenPos.y - 102, 335, 48), "to open the gates", fontStyleR, Color.black, Color.white);
				GUI.DrawTexture (new Rect (screenPos.x - 24, Screen.height - screenPos.y - 102, 48, 48), GameController.Player.GUIInfo.UseButton);
			} else {
				// A player who is not at the switch sees a warning instead of the key prompt.
				GameController.Player.DrawOutline (new Rect (screenPos.x - 200, Screen.height - screenPos.y - 102, 400, 40), "Prepare to battle with the horde!", GameController.Player.GUIInfo.DrawSkin.label, Color.black, Color.white);

			}
		}
	}
}
