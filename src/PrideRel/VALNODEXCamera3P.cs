/*
 * A third-person orbit camera. LateUpdate calls UpdateCamera, which reads per-frame deltas from
 * the mouse while Fire3 is held, or else from the right stick and D-pad. It then turns the actor
 * through its controller, or spins the child camera when there is none, and tilts dummyRotation
 * for pitch. onStartAutoCam and onStopAutoCam suspend and resume this input handling, and
 * SetTarget reparents the rig under the actor.
 */
using UnityEngine;

namespace PrideRel
{
	public class VALNODEXCamera3P : VALNODEXCamera {

		// Offset between the camera and target
		private Vector3 offset = new Vector3(0,0,-5);
		private float sensitivityX = 1F;
		private float sensitivityY = 1F;
		private float sensitivityZoom = 10F;
		private float rotLeftRight = 30f;
		private float rotUpDown = -30f;
		public GameObject actorGameObject;
		public GameObject dummyRotation;

		private bool AutoCamOn;

		// Use this for initialization
		void Start () {
			UpdateCamera();
		}

		// Update is called once per frame
		void LateUpdate () {
			UpdateCamera();			
		}
		
		public override void UpdateCamera()
		{		
			if(!AutoCamOn)
			{
				if (Input.GetButton("Fire3"))
				{
					// These are deltas for this frame, not accumulated angles. Stick values are
					// divided by 10, so a full right stick with sensitivity 1 gives 0.1 per frame.
					rotLeftRight = -Input.GetAxis("Mouse X") * sensitivityX;
					rotUpDown = (Input.GetAxis("Mouse Y")) * sensitivityY;
					offset.z = (Input.GetAxis("Mouse ScrollWheel")) * sensitivityZoom;
				}
				else
				{
					rotLeftRight = Input.GetAxis("X360RightHorizontal") * sensitivityX / 10F;
					rotUpDown = (Input.GetAxis("X360RightVertical")) * sensitivityY / 10F;
					offset.z = (Input.GetAxis("X360DpadVertical")) * sensitivityZoom / 40F;
				}
				
				if(ActorController != null){
					ActorController.ApplyCameraRotations(new Vector3(-rotUpDown,rotLeftRight,0));
					// Translating by offset every frame moves the camera further along its local
					// z, so offset.z acts as a zoom step rather than a fixed distance.
					GetComponentInChildren<Camera>().transform.Translate(offset);
				}else{
					GetComponentInChildren<Camera>().transform.Rotate(Vector3.up , rotLeftRight);
				}
				
				dummyRotation.transform.Rotate(Vector3.right , -rotUpDown);
			}
			
		}

		public override void SetTarget(GameObject gameObject)
		{
			actorGameObject = gameObject;
			ActorController = actorGameObject.GetComponent<VALNODEXActorController3P>();
			Vector3 localPos = this.transform.localPosition;
			this.transform.parent = ActorController.gameObject.transform;
			// Restoring the local position after reparenting keeps the same local offset under the
			// new parent.
			this.transform.localPosition = localPos;
			this.dummyRotation.transform.Rotate(Vector3.right , -rotUpDown);
			GetComponentInChildren<Camera>().transform.Translate(offset);
			UpdateCamera();
		}
		
		public void onStartAutoCam()
		{
			AutoCamOn = true;
		}
		
		public void onStopAutoCam()
		{
			AutoCamOn = false;
		}

	}
}
