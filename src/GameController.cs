/*
 * Holds scene-wide state in static fields that other scripts read: zombie and item lists, player
 * and bot references, difficulty, character choice and survivor count. Awake creates the lists
 * before any Start runs, so items can register. Start finds the player and the bot, applies layer
 * culling and switches image effects according to Options. Update deactivates zombies more than 70
 * units from the player and reactivates closer ones. FixedUpdate counts down the two control
 * hints, and OnGUI draws them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class GameController : MonoBehaviour 
{
    public enum DifficultyType {Easy, Normal, Hard}
    public static DifficultyType DifficultyLevel = DifficultyType.Normal;

    public enum CharacterType {Dean, Anna}
    public static CharacterType Character;

    public int CullDistance = 100;

    public static int CampaignNumber = 0;

    /// <summary>
    /// SpawnPoint adds a bot only when this is above 0 and hides the second survivor's HUD when it
    /// is 0.
    /// </summary>
    public static int SurvivorsNumber = 1;

    public static bool Loading = false;

    public bool UseCulling;

    /// <summary>
    /// Recreated in Awake, so each scene starts with an empty list.
    /// </summary>
    public static List<ZombieController> ZombieArray;

    /// <summary>
    /// Item.Start adds to this list and Item.DestroyItem removes from it.
    /// </summary>
    public static List<Item> ItemArray;

    public Texture2D[] Buttons;

    public static PlayerController Player;

    public static AIController CPU;

    public static bool WASDHint = true;

    /// <summary>
    /// While set, it turns the WASD hint off for good.
    /// </summary>
    public static bool QHint = false;
    /// <summary>
    /// 40.0 counted down by 0.1 per fixed step lasts about 400 steps.
    /// </summary>
    float hintWASD_time = 40.0f;
    float hintQ_time = 40.0f;

    void Awake()
    {
        ZombieArray = new List<ZombieController>();
        ItemArray = new List<Item>();
    }

    // Use this for initialization
	void Start () 
    {
        Player = FindObjectOfType<PlayerController>();
        CPU = FindObjectOfType<AIController>();

        if (UseCulling)
        {
            Camera c = GetComponent<Camera>();
            // There is one entry per layer, and 0 keeps the camera's far plane. Only layers 0, 11,
            // 12 and 14 are cut off at CullDistance, measured as a sphere around the camera.
            float[] distances = new float[32];
            distances[0] = CullDistance;
            distances[11] = CullDistance;
            distances[12] = CullDistance;
            distances[14] = CullDistance;
            c.layerCullDistances = distances;
            c.layerCullSpherical = true;
        }

        // Each of these effects must be present in the scene.
        FindObjectOfType<ScreenSpaceAmbientOcclusion>().enabled = Options.colorCorrection;
        FindObjectOfType<NoiseAndGrain>().enabled = Options.filmicGrain;
        FindObjectOfType<Antialiasing>().enabled = Options.antialiasing;
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so a hidden loading screen also counts as loaded.
    /// </summary>
    public static bool IsLevelLoaded()
    {
        return (GameObject.Find("LoadingScreen")==null);
    }

    /// <summary>
    /// Tests a 1-unit box around the point against the main camera's frustum.
    /// </summary>
    public static bool IsVisible(Vector3 center)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        return GeometryUtility.TestPlanesAABB(planes, new Bounds(center,
                    new Vector3(1, 1, 1)));
    }

    void FixedUpdate()
    {
        if (WASDHint)
        {
            if (hintWASD_time > 0.0f)
            {
                hintWASD_time -= 0.1f;
            }
            else
            {
                WASDHint = false;
            }
        }

        if (QHint)
        {
            // Zeroing the timer keeps the WASD hint from being drawn even if WASDHint is set
            // again.
            WASDHint = false;
            hintWASD_time = 0.0f;
            if (hintQ_time > 0.0f)
            {
                hintQ_time -= 0.1f;
            }
            else
            {
                QHint = false;
            }
        }
        
    }

	// Update is called once per frame
	void Update () 
    {
        if (Input.GetKeyDown(KeyCode.F10))
        {
            Application.CaptureScreenshot("screenshot.png");

            print("Screenshot saved");
        }

        Transform p = null;

        if (Player != null)
            p = Player.transform;
        
        // Рассчитаем дистанцию и скроем, если нужно модель зомби
        if (p != null)
        {
            foreach (var z in ZombieArray)
            {
                // Deactivated zombies stay in ZombieArray, so this check brings them back when the
                // player comes within 70 units.
                if (Vector3.Distance(z.transform.position, p.position) > 70.0f)
                {
                    if (z.gameObject.activeSelf)
                    {
                        z.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!z.gameObject.activeSelf)
                    {
                        z.gameObject.SetActive(true);
                    } 
                }
            }
        }
	}

    void OnGUI()
    {
        if (Player != null)
        if (Time.timeScale > 0)
        {
            GUI.skin = Player.GUIInfo.DrawSkin;
            GUIStyle l1 = new GUIStyle(GUI.skin.label);
            l1.alignment = TextAnchor.MiddleLeft;
            GUIStyle l2 = new GUIStyle(GUI.skin.label);
            l2.alignment = TextAnchor.MiddleRight;

            Vector3 center = new Vector3(Screen.width / 2, Screen.height / 2, 0);

            if (WASDHint && hintWASD_time > 0.0f)
            {
                // The right-aligned word ends 20 pixels left of the centred button image, and the
                // left-aligned text starts just right of it.
                Player.DrawOutline(new Rect(center.x-Buttons[0].width/2-220, 200, 200, 48),
                    "Use", l2, Color.black, Color.white);
                Player.DrawOutline(new Rect(center.x + 20, 200, 200, 48),
                    "for moving", l1, Color.black, Color.white);

                GUI.DrawTexture(new Rect(center.x - Buttons[0].width / 2, 200- Buttons[0].height / 2, Buttons[0].width, Buttons[0].height), Buttons[0]);
            }

            if (QHint && hintQ_time > 0.0f)
            {
                Player.DrawOutline(new Rect(center.x - Buttons[1].width / 2 - 220, 200, 200, 48),
                    "Press", l2, Color.black, Color.white);
                Player.DrawOutline(new Rect(center.x + 40, 200, 200, 48),
                    "to switch weapon", l1, Color.black, Color.white);

                GUI.DrawTexture(new Rect(center.x - Buttons[1].width / 2, 225 - Buttons[1].height / 2, Buttons[1].width, Buttons[1].height), Buttons[1]);
            }
        }
    }
}
