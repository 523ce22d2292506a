/*
 * A first-person camera. Each Update calls UpdateCamera, which adds mouse movement to yaw and
 * pitch angles. Once SetTarget has set an actor controller, the camera moves to that controller's
 * anchor and the controller receives the rotation; without a controller, the angles turn this
 * transform directly. setIPDCorrection builds an off-center projection for camera1P through
 * PerspectiveOffCenter.
 */
using UnityEngine;
using Photon;
using UnityEngine.UI;

namespace PrideRel
{
	public class VALNODEXCamera1P : VALNODEXCamera {

		private Transform _target;
		public float zoom = 0.1f;
		public float znear = 0.1f;
		public float zfar = 10000f;
		public Camera camera1P;
		private float IPDCorrection;
		private float aspectRatio;
		private float q0;
		private float q1;
		private float q2;
		private float q3;
		private float m0;
		private float m1;
		private float m2;
		private string errormessage;
		
		private float rotationX = 0;
		private float rotationY = 0;
		
		private float sensitivityX = 5F;
		private float sensitivityY = 5F;
		private float minimumY = -85F;
		private float maximumY = 85F;

		// Use this for initialization
		void Start () {
		
			// Keeps the screen awake and requests 60 frames per second; a rigidbody on this
			// object, if present, has physics rotation frozen.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Application.targetFrameRate = 60;
			if (GetComponent<Rigidbody>()){
				GetComponent<Rigidbody>().freezeRotation = true;
			}


		}
		
		// Update is called once per frame
		void Update () {
			UpdateCamera();			
		}
		
		public override void UpdateCamera()
		{
			rotationX += Input.GetAxis("Mouse X") * sensitivityX;
			// Yaw wraps by remainder, which keeps its sign in C#, so it stays between -360 and
			// 360. Pitch is clamped to ±85 instead: 80 plus a step of 10 gives 85.
			rotationX = rotationX % 360;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
			
			if(ActorController != null){
				transform.position = ActorController.GetCameraAnchorPos();
				ActorController.ApplyCameraRotations(new Vector3(-rotationY,rotationX,0));
				// Outside fly mode only the pitch goes on this transform, because the yaw has
				// already been passed to the controller.
				if(!ActorController.FlyMode)transform.localEulerAngles = new Vector3(-rotationY,0 , 0);
			}else{
				transform.localEulerAngles = new Vector3(-rotationY,rotationX , 0);
			}
		}
		
		public override void SetTarget(GameObject actorGameObject)
		{
			ActorController = actorGameObject.GetComponent<VALNODEXActorController1P>();
			transform.parent = actorGameObject.transform;
			UpdateCamera();
		}
		
		private void setIPDCorrection(float correction) {
			// Shifts the left and right edges by correction and scales every edge by znear/0.1.
			// With zoom 0.1, znear 0.1 and correction 0.02, the horizontal edges are -0.12 and
			// 0.08.
			camera1P.projectionMatrix = PerspectiveOffCenter((-zoom-correction) * (znear/0.1f),(zoom-correction) * (znear/0.1f), -zoom * (znear/0.1f) * aspectRatio, zoom * (znear/0.1f) * aspectRatio, znear, zfar);
		}
		
		/// <summary>
		/// Builds an off-center perspective matrix. x and y scale to the frustum width and height
		/// at near, a and b shift for asymmetric edges, c and d map depth between near and far, and
		/// the -1 in row 3 puts -z into w for the perspective divide.
		/// </summary>
		private static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far) {
			float x = 2.0F * near / (right - left);
			float y = 2.0F * near / (top - bottom);
			float a = (right + left) / (right - left);
			float b = (top + bottom) / (top - bottom);
			float c = -(far + near) / (far - near);
			float d = -(2.0F * far * near) / (far - near);
			float e = -1.0F;
			Matrix4x4 m = new Matrix4x4();
			m[0, 0] = x;
			m[0, 1] = 0;
			m[0, 2] = a;
			m[0, 3] = 0;
			m[1, 0] = 0;
			m[1, 1] = y;
			m[1, 2] = b;
			m[1, 3] = 0;
			m[2, 0] = 0;
			m[2, 1] = 0;
			m[2, 2] = c;
			m[2, 3] = d;
			m[3, 0] = 0;
			m[3, 1] = 0;
			m[3, 2] = e;
			m[3, 3] = 0;
			
			return m;
		}
	}
	
}
