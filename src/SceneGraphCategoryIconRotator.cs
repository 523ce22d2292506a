/*
 * Turns a category icon to match its toggle: Start resets it to zero and RotateFromToggleState
 * turns it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class SceneGraphCategoryIconRotator : MonoBehaviour {

	public RectTransform ImageRectTransform;


	// Use this for initialization
	void Start () {
		ImageRectTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void RotateFromToggleState(bool ToggleState)
	{
		if (ToggleState)
		{
			// True gives -90 degrees about z, a quarter turn clockwise; false restores zero.
			ImageRectTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
		}
		else
		{
			ImageRectTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		}
	}



}
