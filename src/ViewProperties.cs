/*
 * Reads and writes a viewing spot's placement through three objects: this object's world position
 * and rotation, spotUpDownRotation's local rotation and spotZoom's local position. Each setter
 * applies a conversion that its matching getter reverses.
 */
using UnityEngine;

using PrideRel;

public class ViewProperties : MonoBehaviour {

	[SerializeField] public GameObject spotUpDownRotation;
	[SerializeField] public GameObject spotZoom;
	
	private Vector3 m_LeftRightRotOffset = new Vector3(0f, 180f, 0f); // Set to the initial Y rot of the sphere
	private Vector3 m_UpDownRotOffset = new Vector3(180f, 0f, 0f);

	public void SetSpotPosition(Vector3 newPos) {
		gameObject.transform.position = newPos;
		
	}
	
	public Vector3 GetSpotPosition() {
		return gameObject.transform.position;
	}
	
	public void SetSpotLeftRightRotation(Vector3 newLeftRightRotation) {
		// The stored rotation is the requested one minus the Y offset, and the getter adds it
		// back, so asking for (0, 180, 0) stores (0, 0, 0).
		newLeftRightRotation = newLeftRightRotation-m_LeftRightRotOffset;
		gameObject.transform.eulerAngles = newLeftRightRotation;
	}
	
	public Vector3 GetSpotLeftRightRotation() {
		return m_LeftRightRotOffset + gameObject.transform.eulerAngles;
	}
	
	public void SetSpotUpDownRotation(Vector3 newUpDownRotation) {
		newUpDownRotation = -newUpDownRotation;
		spotUpDownRotation.transform.localEulerAngles = newUpDownRotation;
	}
	
	public Vector3 GetSpotUpDownRotation() {
		return -spotUpDownRotation.transform.localEulerAngles;
	}
	
	public void SetSpotZoom(Vector3 newSpotZoom) {
		newSpotZoom = -newSpotZoom;
		spotZoom.transform.localPosition = newSpotZoom;
	}
	
	public Vector3 GetSpotZoom() {
		return -spotZoom.transform.localPosition;
	}
	
	public void SetSpotVisibility(bool visible) {
		// Only spotZoom's first child is shown or hidden, and spotZoom itself stays active.
		spotZoom.transform.GetChild(0).gameObject.SetActive(visible);
	}
}
