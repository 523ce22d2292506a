/*
 * Holds one spot's editor settings: whether it is localized or streamed, its stream path, its
 * stereo flag, and the materials for each eye or the mono view. Its getters read the spot's
 * placement from this object and from its spotUpDownRotation and spotZoom objects.
 */
using UnityEngine;

public class Viewer360SpotsProperties : MonoBehaviour {
	
	// ------------------------------------------------------------------------ DATA
	
	//------------------------------------ PROPERTIES IN EDITOR
	[SerializeField] public bool IsLocalized;
	[SerializeField] public bool IsVideoStreaming;
	[SerializeField] public string StreamingPath;
	[SerializeField] public bool IsStereo;
	[SerializeField] public Material ContentStereoLeft;
	[SerializeField] public Material ContentMono;
	[SerializeField] public Material ContentStereoRight;
	[SerializeField] public GameObject spotUpDownRotation;
	[SerializeField] public GameObject spotZoom;
	
	
	//------------------------------------ RUNTIME PROPERTIES
	public Vector3 LeftRightRotRef = new Vector3(0f, 180f, 0f); // Set to the initial Y rot of the sphere
	private Vector3 UpDownRotOffset = new Vector3(180f, 0f, 0f);
	
	// ------------------------------------------------------------------------ METHODS
	public Vector3 GetSpotPosition() {
		return gameObject.transform.position;
	}
	
	public Vector3 GetSpotLeftRightRotation() {
		// Adds the reference angle to the world rotation, so a spot rotated (0, 0, 0) reports (0,
		// 180, 0).
		return LeftRightRotRef + gameObject.transform.eulerAngles;
	}
	
	public Vector3 GetSpotUpDownRotation() {
		// Negated both here and for zoom, matching the setters in ViewProperties.
		return -spotUpDownRotation.transform.localEulerAngles;
	}
	
	public Vector3 GetSpotZoom() {
		return -spotZoom.transform.localPosition;
	}
	
	//Turn visibility on or off of the spot object
	public void SetSpotVisibility(bool visible) {
		spotZoom.transform.GetChild(0).gameObject.SetActive(visible);
	}
}
