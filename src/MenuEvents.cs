/*
 * Handles menu and in-game UI actions: it shows the statistics and game-over screens, loads
 * scenes, and stores the campaign, difficulty, survivor and character choices in GameController's
 * static fields. ShowStatistics and ShowGameOver only start the Blur2RT effect and set a flag.
 * FixedUpdate then raises blurSize by 0.1 per step until it reaches 6, and only then calls
 * Statistics or GameOver. Those two show their panel, switch the blur to render-texture only and
 * pause the game by setting timeScale to 0.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuEvents : MonoBehaviour
{
    //Link to load screen with progressbar
    public GameObject loading;
    public GameObject options;
    public GameObject gameOver;
    public GameObject statistics;
    public GameObject pause;
    public GameObject hud;

    private bool finish;
    private bool gameover;
    private Blur2RT blur;

    public Image LevelPreview;
    public Sprite[] Previews;

    string c_name = string.Empty;

    /// <summary>
    /// blur is looked up once here and then reused by FixedUpdate, ShowGameOver and ShowStatistics.
    /// </summary>
    void Awake()
    {
        loading.SetActive(true);
        options.SetActive(true);
        if (pause != null) pause.SetActive(true);
        blur = FindObjectOfType<Blur2RT>();
    }

    void FixedUpdate()
    {
        if (finish)
        {
            // From a blurSize of 0, about 60 steps pass before Statistics runs; clearing the flag
            // afterwards makes the panel open only once.
            if (blur.blurSize < 6f)
                blur.blurSize += 0.1f;
            else
            {
                Statistics();
                finish = false;
            }
        }

        if (gameover)
        {
            if (blur.blurSize < 6f)
                blur.blurSize += 0.1f;
            else
            {
                GameOver();
                gameover = false;
            }
        }
    }

    public void ShowGameOver()
    {
        blur.enabled = true;
        blur.blurIterations = 1;
        blur.renderTextureOnly = false;
        gameover = true;
    }
    void GameOver()
    {
        gameOver.SetActive(true);
        blur.renderTextureOnly = true;
        Time.timeScale = 0f;
    }

    public void ShowStatistics()
    {
        // Each active zombie is frozen behind the statistics screen: its controller and
        // NavMeshAgent are disabled and its Animator is forced into Idle.
        foreach(var zombie in GameController.ZombieArray)
        {
            if(zombie.gameObject.activeSelf)
            {
                zombie.enabled = false;
                zombie.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                zombie.GetComponent<Animator>().SetBool("Run", false);
                zombie.GetComponent<Animator>().SetBool("Walk", false);
                zombie.GetComponent<Animator>().SetBool("Attack", false);
                zombie.GetComponent<Animator>().SetBool("Idle", true);
            }
        }

        blur.enabled = true;
        blur.blurIterations = 1;
        blur.renderTextureOnly = false;
        finish = true;

        FindObjectOfType<PlayerController>().GetHUD().SetActive(false);
        FindObjectOfType<WeaponController>().SetCursor(false);

        FindObjectOfType<SafeZone>().GetComponent<AudioSource>().Play();
    }

    void Statistics()
    {
        statistics.SetActive(true);

        // The last scene in the build has no next level, so its NextLevel button is made
        // non-interactable.
        if (Application.loadedLevel == Application.levelCount - 1)
            statistics.transform.FindChild("MenuPanel").FindChild("NextLevel").GetComponent<Button>().interactable = false;

        blur.renderTextureOnly = true;
        Time.timeScale = 0f;

        // Player1 is always labelled You; Player2 shows the other character, which is Anna when
        // playing Dean and Dean otherwise.
        if( GameController.Character == GameController.CharacterType.Dean)
        {
            statistics.transform.FindChild("StatisticsPanel").FindChild("Titles").FindChild("Player1").GetComponent<Text>().text = "You";
            statistics.transform.FindChild("StatisticsPanel").FindChild("Titles").FindChild("Player2").GetComponent<Text>().text = "Anna";
        }
        else
        {
            statistics.transform.FindChild("StatisticsPanel").FindChild("Titles").FindChild("Player1").GetComponent<Text>().text = "You";
            statistics.transform.FindChild("StatisticsPanel").FindChild("Titles").FindChild("Player2").GetComponent<Text>().text = "Dean";
        }

        statistics.transform.FindChild("StatisticsPanel").FindChild("InfectedKilled").FindChild("ValueP1").GetComponent<Text>().text = GameController.Player.infectedKilled.ToString();
        // The ValueP2 texts are filled only when GameController.CPU exists; otherwise they keep
        // their existing text.
        if (GameController.CPU != null)
            statistics.transform.FindChild("StatisticsPanel").FindChild("InfectedKilled").FindChild("ValueP2").GetComponent<Text>().text = GameController.CPU.infectedKilled.ToString();

        statistics.transform.FindChild("StatisticsPanel").FindChild("DamageToBosses").FindChild("ValueP1").GetComponent<Text>().text = GameController.Player.bossesDamage.ToString();
        if (GameController.CPU != null)
            statistics.transform.FindChild("StatisticsPanel").FindChild("DamageToBosses").FindChild("ValueP2").GetComponent<Text>().text = GameController.CPU.bossesDamage.ToString();

        statistics.transform.FindChild("StatisticsPanel").FindChild("DamageReceived").FindChild("ValueP1").GetComponent<Text>().text = GameController.Player.damageReceived.ToString();
        if (GameController.CPU != null)
            statistics.transform.FindChild("StatisticsPanel").FindChild("DamageReceived").FindChild("ValueP2").GetComponent<Text>().text = GameController.CPU.damageReceived.ToString();

        // Example: t = 125.7 gives minute 2 and second floor(5.7) = 5, which is formatted as 2:05.
        float t = Time.timeSinceLevelLoad;

        int minute = Mathf.FloorToInt(t / 60F);
        int second = Mathf.FloorToInt(t - minute * 60);
        string result = string.Format("{0:0}:{1:00}", minute, second);

        statistics.transform.FindChild("StatisticsPanel").FindChild("TimePassed").FindChild("Value").GetComponent<Text>().text = result;
    }

    public void NextLevel()
    {
        loading.SetActive(true);
        // Loads the scene whose build index follows the current one.
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public Loading GetLoading()
    {
        return loading.GetComponent<Loading>();
    }

    public void ShowObject(GameObject obj)
    {
        obj.SetActive(true);
    }
    public void HideObject(GameObject obj)
    {
        obj.SetActive(false);
    }
    public void ContinueGame()
    {
        FindObjectOfType<PlayerController>().Resume();
    }

    public void LoadMap(string mapname)
    {
        if (loading != null)
            loading.SetActive(true);
        Application.LoadLevel(mapname);
    }

    public void Restart()
    {
        if (loading != null)
            loading.GetComponent<Loading>().Enable(true);

        // Reloads the current scene by looking up its build index.
        int level = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(level);
    }

    public void StartCampaign()
    {
        // Campaign numbers 0 to 7 map to scene names; any other value leaves c_name as it was,
        // which is empty if no earlier call set it.
        switch(GameController.CampaignNumber)
        {
            case 0:
                c_name = "Campaign_1";
                break;
            case 1:
                c_name = "Campaign_1_2";
                break;
            case 2:
                c_name = "Campaign_2";
                break;
            case 3:
                c_name = "Campaign_2_1";
                break;
            case 4:
                c_name = "Campaign_3";
                break;
            case 5:
                c_name = "Campaign_3_1";
                break;
            case 6:
                c_name = "Campaign_4";
                break;
            case 7:
                c_name = "Campaign_4_1";
                break;
        }

        if (loading != null)
            loading.GetComponent<Loading>().Enable(false);

        // The scene loads one second after the loading screen is enabled, through LoadLevel.
        Invoke("LoadLevel", 1);
    }

    void LoadLevel()
    {
        Application.LoadLevel(c_name);
    }

    public void SetCampaign(int value)
    {
        GameController.CampaignNumber = value;
        // value indexes both CampaignNumber and Previews, so Previews needs a sprite for each
        // campaign number the menu offers.
        LevelPreview.sprite = Previews[value];
    }
    public void SetDifficulty(int value)
    {
        // The int is cast straight to DifficultyType, so value must match that enum's underlying
        // numbering.
        GameController.DifficultyLevel = (GameController.DifficultyType)value;
    }

    public void SetNumberOfSurvivors(int value)
    {
        GameController.SurvivorsNumber = value;
    }

    public void SetCharacter(int value)
    {
        // Only 0 and 1 change the character; any other value leaves the current one.
        if (value == 0)
            GameController.Character = GameController.CharacterType.Dean;
        if (value == 1)
            GameController.Character = GameController.CharacterType.Anna;

    }
    public void PlaySound(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
    }

    public void QuitGame()
    {   
        Application.Quit();
    }

}
