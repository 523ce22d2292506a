/*
 * A first-person camera for a VR headset. Each Update reads the head's tracked rotation. Once
 * SetTarget has set an actor controller and parented this object to the actor, the object is
 * placed at the controller's anchor minus the head's tracked position, and the head rotation is
 * passed to the controller.
 */
using UnityEngine;
using UnityEngine.VR;

namespace PrideRel
{
	public class VALNODEXCameraOculus : VALNODEXCamera {

		private Vector3 camrot;
		private float rotationX = 0;
		private float rotationY = 0;
		private float sensitivityX = 15F;
		private float sensitivityY = 5F;
		private float minimumY = -85F;
		private float maximumY = 85F;

		// Use this for initialization
		void Start () {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			if (GetComponent<Rigidbody>())GetComponent<Rigidbody>().freezeRotation = true;
			
		}

		// Update is called once per frame
		void Update () {
			UpdateCamera();
		}
		
		public override void UpdateCamera()
		{
			camrot = InputTracking.GetLocalRotation(VRNode.Head).eulerAngles;
			
			if(ActorController != null){
				transform.position = ActorController.GetCameraAnchorPos() - InputTracking.GetLocalPosition(VRNode.Head);
				
				ActorController.ApplyCameraRotations(camrot);
				gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,-camrot.y,0));
				// Counter-rotates this object by the head's yaw, or in fly mode by all three head
				// angles negated; this replaces the rotation set just above.
				if(ActorController.FlyMode)
				{
					transform.localRotation = Quaternion.Euler(-camrot);
				}else{
					transform.localRotation = Quaternion.Euler(new Vector3(0,-camrot.y,0));
				}
			}
		}
		
		public override void SetTarget(GameObject actorGameObject)
		{
			ActorController = actorGameObject.GetComponent<VALNODEXActorController1P>();
			transform.parent = actorGameObject.transform;
			UpdateCamera();
		}
						
	}
}
