/*
 * Runs in Awake, so the survivors exist before other scripts' Start methods look for them. The
 * chosen character spawns as the player at this point. When SurvivorsNumber is above 0, the other
 * character spawns as the bot at the first child's position. When SurvivorsNumber is 0, the second
 * survivor's HUD objects are hidden.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
    
    public GameObject PlayerDean;
    public GameObject PlayerAnna;

    public GameObject BotDean;
    public GameObject BotAnna;

	// Use this for initialization
    void Awake()
    {
        if (GameController.Character == GameController.CharacterType.Dean)
        {
            GameObject player = Instantiate(PlayerDean, this.transform.position, this.transform.rotation);
            player.name = "Player";

            if (GameController.SurvivorsNumber > 0)
            {
                GameObject bot = Instantiate(BotAnna, this.transform.GetChild(0).position, this.transform.rotation);
                bot.name = "BotPlayer";
            }
        }

        if (GameController.Character == GameController.CharacterType.Anna)
        {
            GameObject player = Instantiate(PlayerAnna, this.transform.position, this.transform.rotation);
            player.name = "Player";

            if (GameController.SurvivorsNumber > 0)
            {
                GameObject bot = Instantiate(BotDean, this.transform.GetChild(0).position, this.transform.rotation);
                bot.name = "BotPlayer";
            }
        }

        if (GameController.SurvivorsNumber == 0)
        {
            // GameObject.Find only finds active objects, so all five must exist and be active
            // here. Hiding the reload bar means a bot's weapon controller would not find it.
            GameObject.Find("Player2ImageShadow").SetActive(false);
            GameObject.Find("Player2ImageEllipse").SetActive(false);
            GameObject.Find("Health2Shadow").SetActive(false);
            GameObject.Find("HealthBar2_canvas").SetActive(false);
            GameObject.Find("ReloadBar2_empty").SetActive(false);
        }
        
        
    }
    void Update()
    {

    }
}
