/*
 * Ends the level once the player comes within 10 units. One fixed step sets level_end, the next
 * shows the statistics, and load_level keeps that from repeating.
 */
using UnityEngine;

public class SafeZone : MonoBehaviour {
    private PlayerController player;
    private bool level_end;
    private bool load_level;

	// Use this for initialization
	void Start () 
    {
        player = FindObjectOfType<PlayerController>();
	}

    void FixedUpdate()
    {
        if (player == null)
            return;

        if (!level_end)
        {
            float f = Vector3.Distance(transform.position, player.transform.position);
            if (f < 10.0f)
            {
                level_end = true;
            }
        }
        else
        {
            if (!load_level)
            {
                load_level = true;
                FindObjectOfType<MenuEvents>().ShowStatistics();
            }
        }
    }

    /// <summary>
    /// Loads the scene that follows the current one in build order.
    /// </summary>
    void NextLevel()
    {
        Application.LoadLevel(Application.loadedLevel+1);
    }
}
