/*
 * A camera for CastAR. Instead of moving a camera to zoom, it scales the CastAR world through
 * CastARInterface's config, starting at 0.02 in Start. Each LateUpdate, once SetTarget has found a
 * third-person actor controller and auto-cam is off, mouse deltas (with Fire3 held) or right-stick
 * deltas turn the actor and tilt dummyRotation, and the D-pad changes the world scale.
 */
using UnityEngine;

namespace PrideRel
{
	public class VALNODEXCameraCastAR : VALNODEXCamera {
		
		// Offset between the camera and target
		public float camDistance = 5.0F;
		private float sensitivityX = 1F;
		private float sensitivityY = 1F;
		private float sensitivityZoom = 0.0005F;
		public GameObject actorGameObject;
		public GameObject dummyRotation;
		public Camera m_camera;
		private bool AutoCamOn;
		private float rotationX;
		private float rotationY;
		private float rotLeftRight = 30f;
		private float rotUpDown;
		
		// Use this for initialization
		void Start () {
			CastARInterface.Instance.m_Config.m_flWorldScale = 0.02f;
		}
		
		// Update is called once per frame
		void LateUpdate () {
			
			UpdateCamera();
		}
		
		public override void UpdateCamera()
		{
			if(ActorController != null && !AutoCamOn)
			{
				if (Input.GetButton("Fire3"))
				{
					// Unlike VALNODEXCamera3P, neither input is negated or divided here.
					rotLeftRight = Input.GetAxis("Mouse X") * sensitivityX;
					rotUpDown = (Input.GetAxis("Mouse Y")) * sensitivityY;
				}
				else
				{
					rotLeftRight = Input.GetAxis("X360RightHorizontal") * sensitivityX;
					rotUpDown = (Input.GetAxis("X360RightVertical")) * sensitivityY;
				}
				ActorController.ApplyCameraRotations(new Vector3(-rotUpDown,rotLeftRight,0));
				dummyRotation.transform.Rotate(Vector3.right , -rotUpDown);
				
				// The scale changes by the D-pad value times 0.0005 each frame and is clamped to
				// 0.01–2.0; a full D-pad press from 0.02 gives 0.0205.
				CastARInterface.Instance.m_Config.m_flWorldScale += (Input.GetAxis("X360DpadVertical")) * sensitivityZoom;
				CastARInterface.Instance.m_Config.m_flWorldScale = Mathf.Clamp(CastARInterface.Instance.m_Config.m_flWorldScale , 0.01F, 2.0F);
			}
			
		}

		public override void SetTarget(GameObject gameObject)
		{
			actorGameObject = gameObject;
			// Uses the 3P actor controller but, unlike VALNODEXCamera3P, does not reparent this rig.
			ActorController = gameObject.GetComponent<VALNODEXActorController3P>();
		}
		
		public void onStartAutoCam()
		{
			Debug.Log("youpi");
			AutoCamOn = true;
		}
		
		public void onStopAutoCam()
		{
			Debug.Log("plop");
			AutoCamOn = false;
		}
	}
}
