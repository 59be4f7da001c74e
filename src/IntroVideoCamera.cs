/*
 * Passes the view to nextCamera by activating it and deactivating this object, and does nothing
 * when nextCamera is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroVideoCamera : MonoBehaviour {

    public Image Fade;
    public GameObject nextCamera;

    void SwitchCamera()
    {
        if (nextCamera != null)
        {
            nextCamera.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }

}
