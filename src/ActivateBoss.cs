/*
 * Brings a boss out once, either when GameController.CPU comes within 2 units of this object or
 * when Alarm is called. If viewCamera is set, it also swaps the main camera for viewCamera.
 */
using UnityEngine;

public class ActivateBoss : MonoBehaviour {

    public GameObject Monster;

    public Camera viewCamera;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(Vector3.Distance(GameController.CPU.transform.position, this.transform.position) < 2f)
        {
            if(viewCamera!= null)
            {
                Camera.main.gameObject.SetActive(false);
                viewCamera.gameObject.SetActive(true);
            }

            Monster.gameObject.SetActive(true);
            // Destroy(this) removes only this component and not the GameObject, so Update stops
            // checking and the activation cannot happen twice.
            Destroy(this);
        }
	}

    public void Alarm()
    {
        if( viewCamera != null)
        {
            Camera.main.gameObject.SetActive(false);
            viewCamera.gameObject.SetActive(true);
        }

        Monster.gameObject.SetActive(true);
        // Once the boss's ZombieController raises OnDestroy, the car alarm is switched off two
        // seconds later.
        Monster.GetComponent<ZombieController>().OnDestroy += (() =>
        {
            FindObjectOfType<CarSignalization>().DisableTimed(2);
            
        });

        Destroy(this);
    }
}
