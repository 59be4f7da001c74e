/*
 * Drives a car's alarm lights, siren and idle signal lamp from FixedUpdate, using a countdown
 * timer that resets to Period. While Enabled, the timer drops 0.1 per step and every Halo toggles
 * each time it runs out. While disabled, it drops 0.025 per step and Signal shows only while the
 * timer is between 0.5 and 0.8. Alarm starts the AudioSource and hides Signal; Disable turns off
 * the Halos and stops the sound.
 */
using UnityEngine;

public class CarSignalization : MonoBehaviour {

    public bool Enabled;
    public GameObject Signal;
    public GameObject[] Halos;

    public float Period = 2;
    private float timer = 2;

    void Start()
    {
        timer = Period;
        if( !Enabled )
        {
            Disable();
        }
    }

    public void Alarm()
    {
        timer = Period;
        Enabled = true;
        GetComponent<AudioSource>().Play();
        Signal.SetActive(false);
    }

    public void Disable()
    {
        foreach(var light in Halos)
            light.SetActive(false);
        Enabled = false;
        GetComponent<AudioSource>().Stop();
    }

    public void DisableTimed(float time)
    {
        Invoke("Disable", time);
    }

	// Update is called once per frame
	void FixedUpdate () {
	    if(Enabled)
        {
            if (timer > 0)
                timer -= 0.1f;
            else
            {
                foreach (var light in Halos)
                {
                    if (light.activeSelf)
                        light.SetActive(false);
                    else
                        light.SetActive(true);
                }

                timer = Period;
            }
        }
	    else
        {
            if (timer > 0)
                timer -= 0.025f;
            else
                timer = Period;

            // With Period 2, one idle cycle takes 80 steps, and the signal is lit for roughly 11
            // of them.
            if (timer > 0.5f && timer < 0.8f)
                Signal.SetActive(true);
            else
                Signal.SetActive(false);
        }	
	}
}
