using UnityEngine;

public class Waypoint : MonoBehaviour {
	
	public int Index;
    public float StayTime = 0.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
