/*
 * Plays an optional start clip, loops the background clip on the first child's AudioSource, then
 * plays a random clip from Sounds after random gaps.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
    public AudioClip StartSound;
    public AudioClip BackgroundSound;

    public float MinLength = 10.0f;
    public float MaxLength = 15.0f;

    public AudioClip[] Sounds;

    private float timer;
    private AudioSource audio;

	// Use this for initialization
	void Start () 
    {
        audio = GetComponent<AudioSource>();
        ResetTimer();

        if (StartSound != null)
        {
            audio.clip = StartSound;
            audio.Play();
        }

        // Прилепим
        transform.GetChild(0).GetComponent<AudioSource>().clip = BackgroundSound;
        // A first child with an AudioSource is required.
        transform.GetChild(0).GetComponent<AudioSource>().Play();
	}
	
	void FixedUpdate () 
    {
        // The timer runs only while nothing plays, so each gap starts after the previous clip
        // ends. A value of 10 to 15 counted down by 0.1 lasts about 100 to 150 fixed steps.
        if (Sounds.Length > 0 && !audio.isPlaying)
        {
            if (timer > 0)
            {
                timer-=0.1f;
            }
            else
            {
                ResetTimer();
                // The integer Random.Range excludes its upper bound, so any index can be chosen.
                audio.clip = Sounds[Random.Range(0, Sounds.Length)];
                audio.Play();
            }
        }
	}

    // Сбросить таймер
    void ResetTimer()
    {
        timer = Random.Range(MinLength,MaxLength);
    }
}
