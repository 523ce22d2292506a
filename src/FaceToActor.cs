using UnityEngine;

/// <summary>
/// Turns the object toward the main camera with its roll forced to zero so it stays upright.
/// </summary>
public class FaceToActor : MonoBehaviour {

    Vector3 newAngles = new Vector3(0, 0, 0);

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(Camera.main != null)
        {
            // Looking at the camera points local +z toward the viewer.
            transform.LookAt(Camera.main.transform, transform.up);
            newAngles = transform.eulerAngles;
            newAngles.z = 0;
            transform.eulerAngles = newAngles;

        }
	}
}
