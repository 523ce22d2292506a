/*
 * Opens or closes two occlusion portals: Start sets them by the configured actor type, and the
 * local networked player entering this trigger switches them by which side it is on.
 */
using UnityEngine;
using PrideRel;

public class OcclusionPortalsController : MonoBehaviour {

	public OcclusionPortal firstPortal;
	public OcclusionPortal secondPortal;
	// Use this for initialization
	void Start () {

		if (VALNODEXConfigManager.Instance.actorType == ActorType.ThirdPerson) {
			
			firstPortal.open = true;
			secondPortal.open = true;
		
		}else if (VALNODEXConfigManager.Instance.actorType == ActorType.FirstPerson) {
			
			firstPortal.open = true;
			secondPortal.open = false;


		}//if
	}
	
	// Update is called once per frame
	void Update () {
	}//void update



	void OnTriggerEnter(Collider other) {
		
		if ((other.gameObject.tag == Tags.player) && (other.gameObject.GetComponent<PhotonView>().isMine == true)) {

			// A player beyond the trigger on z gets the first portal open and the second closed;
			// otherwise the reverse.
			if (other.gameObject.transform.position.z > gameObject.transform.position.z) {
				firstPortal.open = true;
				secondPortal.open = false;
				
			} else {

				firstPortal.open = false;
				secondPortal.open = true;

			}//if ...transform.position.z > ... 
			
		}//if (other.gameObject.tag == Tags.player)
	}//OntriggerEnter
}
