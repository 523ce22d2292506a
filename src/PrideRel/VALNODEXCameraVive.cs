/*
 * A Vive camera that does not move itself: each Update passes the local Euler angles of cameraVive
 * to the actor controller set by SetTarget.
 */
using UnityEngine;
using NewtonVR;

namespace PrideRel
{
	public class VALNODEXCameraVive : VALNODEXCamera {

		private Transform _target;
		private VALNODEXHead head;

		public Camera cameraVive;

		// Use this for initialization
		void Start () {

			head = VALNODEXPlayer.Instance.Head;
			
			
		}
		
		// Update is called once per frame
		void Update () {
			
			UpdateCamera();
			
		}
		
		public override void UpdateCamera()
		{
			// Nothing is applied until SetTarget finds a VALNODEXActorControllerVive on the actor.
			if(ActorController != null){
				ActorController.ApplyCameraRotations(cameraVive.transform.localEulerAngles);
			}
		}
		
		public override void SetTarget(GameObject actorGameObject)
		{
			ActorController = actorGameObject.GetComponent<VALNODEXActorControllerVive>();
			UpdateCamera();
		}
	}
	
}
