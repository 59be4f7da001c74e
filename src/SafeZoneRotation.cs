/*
 * Each fixed step, either moves the object in a circle of radius 7 around its parent while it bobs
 * 0.5 above and below a point 0.5 over the parent, or spins it 0.2 degrees about its local z axis.
 */
using UnityEngine;

public class SafeZoneRotation : MonoBehaviour {
    public bool Sinus;

    private float xz = 0;
    private float yy = 0;

	// Use this for initialization
	void Start () {
	
	}
	
    void FixedUpdate()
    {
        if (Sinus)
        {
            xz += 0.1f;
            yy += 0.02f;

            float x = transform.parent.position.x + Mathf.Cos(xz) * 7.0f;
            float y = transform.parent.position.y + 0.5f + Mathf.Sin(yy)*0.5f;
            float z = transform.parent.position.z + Mathf.Sin(xz) * 7.0f;

            transform.position = new Vector3(x, y, z);

            // Subtracting 2π leaves the sine and cosine unchanged while keeping the angles from
            // growing without limit.
            if (xz>1000)
                xz-=Mathf.PI*2;

            if (yy > 1000)
                yy -= Mathf.PI * 2;
        }
        else
        {
            transform.rotation = transform.rotation * Quaternion.Euler(0, 0, 0.2f);
        }
    }
}
