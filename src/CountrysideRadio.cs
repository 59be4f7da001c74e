/*
 * Calls the rescue boat once when the player is at this trigger and presses E. This starts the
 * boat's animation and four timed zombie waves from the given spawners. The called flag blocks
 * repeat presses and stops OnGUI from drawing the prompt.
 */
using UnityEngine;

public class CountrysideRadio : Trigger
{
	public GameObject Boat;
	public ZombieSpawner[] Spawners;
	bool called;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!called && GameController.Player != null) {
			// Reacts only when this is the player's last trigger, so nearby triggers ignore the
			// same key press.
			if (GameController.Player.GetLastTrigger () == this && Input.GetKeyDown (KeyCode.E)) {
				called = true;
				StartBoat ();
				// All four waves are queued at once, at 2.2, 25, 50 and 75 seconds after the call.
				Invoke ("Infection", 2.2f);
				Invoke ("Infection", 25f);
				Invoke ("Infection", 50f);
				Invoke ("Infection", 75f);
				Destroy (GetComponent<Outline> ());
			}
		}
	}

	void StartBoat ()
	{
		// The Boat object must carry an Animator, since its Start trigger is set directly.
		Boat.GetComponent<Animator> ().SetTrigger ("Start");
	}

	void Infection ()
	{
		FindObjectOfType<ZombieSpawnController> ().ForceInfection (Spawners, 10, 70, 0, false);
	}

	void OnGUI ()
	{
		if (!called && GameController.Player != null) {
			GUI.skin = GameController.Player.GUIInfo.DrawSkin;
			// The screen y is flipped with Screen.height because GUI rectangles are measured from
			// the top of the screen.
			Vector3 screenPos = Camera.main.WorldToScreenPoint (transform.position);
			GUIStyle fontStyle = new GUIStyle (GameController.Player.GUIInfo.DrawSkin.label);
			fontStyle.alignment = TextAnchor.MiddleLeft;
			GUIStyle fontStyleR = new GUIStyle (GameController.Player.GUIInfo.DrawSkin.label);
			fontStyleR.alignment = TextAnchor.MiddleRight;

			if (GameController.Player.GetLastTrigger () == this) {
				GameController.Player.DrawOutline (new Rect (screenPos.x - 100, Screen.height - screenPos.y - 102, 230, 48), "Press", fontStyle, Color.black, Color.white);
				GameController.Player.DrawOutline (new Rect (screenPos.x - 110, Screen.height - screenPos.y - 102, 335, 48), "to call rescuers", fontStyleR, Color.black, Color.white);
				GUI.DrawTexture (new Rect (screenPos.x - 24, Screen.height - screenPos.y - 102, 48, 48), GameController.Player.GUIInfo.UseButton);
			} else {
				GameController.Player.DrawOutline (new Rect (screenPos.x - 200, Screen.height - screenPos.y - 102, 400, 40), "Prepare to battle with the horde!", GameController.Player.GUIInfo.DrawSkin.label, Color.black, Color.white);

			}
		}
	}
}
