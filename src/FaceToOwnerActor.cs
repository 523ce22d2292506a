/*
 * Names a billboard label and keeps it facing the main camera. Start shows nameObject's name, or
 * else the owner name of the parent's PhotonView. Update turns the label toward the camera, drops
 * its roll and scales it with distance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PrideRel;

public class FaceToOwnerActor : MonoBehaviour {

	public GameObject nameObject;
	Vector3 newAngles = new Vector3(0,0,0);
	Vector3 newScale = new Vector3(0.01f,0.01f,0.01f);
	public float sizeCoeff = 0.001f;
	// Use this for initialization

	void Start () {
		Text textToShow = this.gameObject.GetComponentInChildren<Text>();
		
		if (nameObject != null) {
			textToShow.text = nameObject.name;
		} else {
			string actorName = this.gameObject.transform.parent.GetComponent<PhotonView>().owner.name;
			textToShow.text = actorName;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Camera.main != null) {
			transform.LookAt(Camera.main.transform, transform.up);
			newAngles.Set(transform.eulerAngles.x, transform.eulerAngles.y, 0);
			transform.eulerAngles = newAngles;

			// With sizeCoeff 0.001, a distance of 50 units gives 0.05, while anything under 20
			// units stays at the 0.02 floor.
			float scaleValue = Math.Max(sizeCoeff * Vector3.Distance(this.gameObject.transform.position, Camera.main.transform.position), 0.02f);
			newScale.Set(scaleValue,scaleValue,scaleValue);
			transform.localScale = newScale;
		}
    }
}
