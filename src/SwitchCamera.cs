/*
 * On Start, fires the Animator trigger named StateName when one is given. switchCamera activates
 * nCamera's object and deactivates this one.
 */
using UnityEngine;

public class SwitchCamera : MonoBehaviour {

    public Camera nCamera;
    public string StateName;

    // Use this for initialization
    void Start () {
	    if(!string.IsNullOrEmpty(StateName))
            GetComponent<Animator>().SetTrigger(StateName);
        
    }

    void Update () {
    }
	
    public void switchCamera()
    {
        nCamera.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
