using UnityEngine;

public class ActivateCamera : MonoBehaviour {

    public Camera nCamera;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Vector3.Distance(GameController.CPU.transform.position, this.transform.position) < 2f)
        {
            Camera.main.gameObject.SetActive(false);
            nCamera.gameObject.SetActive(true);
            Destroy(this);
        }
    }
}
