/*
 * Shows a spot on three spheres: the spot's left-stereo, mono and right-stereo materials go to the
 * left, middle and right renderers, then this object turns to the spot's LeftRightRotRef angles.
 */
using UnityEngine;

public class Viewer360Controller : MonoBehaviour {

	public GameObject view360Left;
	public GameObject view360Middle;
	public GameObject view360Right;
	

	void Start () {
		
	}
	
	void Update () {
	
	}
	
	public void SetScene(Viewer360SpotsProperties SceneProperty) {
		//Set Textures
		view360Left.GetComponent<Renderer>().material = SceneProperty.ContentStereoLeft;
		view360Middle.GetComponent<Renderer>().material = SceneProperty.ContentMono;
		view360Right.GetComponent<Renderer>().material = SceneProperty.ContentStereoRight;
		
		// Set rotation
		transform.rotation = Quaternion.Euler(SceneProperty.LeftRightRotRef);
	}
}
