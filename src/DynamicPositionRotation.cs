using UnityEngine;

/// <summary>
/// Copies the controller's world position and rotation every frame.
/// </summary>
public class DynamicPositionRotation : MonoBehaviour {

    public GameObject ControllerObject;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (ControllerObject != null)
        {
            transform.position = ControllerObject.transform.position;
            transform.eulerAngles = ControllerObject.transform.eulerAngles;
        }
	}
}
