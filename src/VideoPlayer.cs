/*
 * Plays an intro movie on a UI Image child named Video, then loads the Menu scene. Start hides the
 * cursor and passes true to Enable only when VideoMaterial is assigned. Enable puts VideoMaterial
 * on the Image and plays its main texture as a MovieTexture. When no video plays, isPlaying stays
 * false. LateUpdate stops playback when the movie ends or on a left click, and shows the first
 * child. On every frame where isPlaying is false, it calls LoadLevel with sceneName.
 */
using UnityEngine;


using UnityEngine.UI;

public class VideoPlayer : MonoBehaviour
{
    public Material VideoMaterial;
    public float LoadingTime = 7f;

    string sceneName = string.Empty;

    private float loading_time;
    private bool isPlaying;
    private MovieTexture vid;
    private Transform player;
    private bool _play_video;

    void Start()
    {
        Cursor.visible = false;

        sceneName = "Menu";
        if (VideoMaterial != null)
            Enable(true);
        else
            Enable(false);
    }

    public void Enable(bool play_video = false)
    {
        _play_video = play_video;
        
        gameObject.SetActive(true);
        loading_time = LoadingTime;

        player = transform.FindChild("Video");

        if (play_video)
        {
            if (player != null)
            {
                player.GetComponent<Image>().material = VideoMaterial;
                // The cast requires the material's main texture to be a MovieTexture.
                vid = (MovieTexture)player.GetComponent<Image>().material.mainTexture;
                isPlaying = true;
                vid.Play();
            }
            else
                isPlaying = false;
        }
        else if (player != null)
        {
                player.gameObject.SetActive(false);
        }
    }

    void LateUpdate()
    {
        if(_play_video && isPlaying)
        {
            if (!vid.isPlaying)
            {
                isPlaying = false;
                player.gameObject.SetActive(false);
                transform.GetChild(0).gameObject.SetActive(true);
            }
            else if(Input.GetKeyDown(KeyCode.Mouse0))
            {
                vid.Stop();
                player.GetComponent<AudioSource>().Stop();
                isPlaying = false;
                player.gameObject.SetActive(false);
                transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        if (!isPlaying)
        {
            if (player != null)
            player.gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(true);
                Application.LoadLevel(sceneName);
        }
    }
}
