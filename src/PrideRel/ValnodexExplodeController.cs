using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace PrideRel
{
	/// <summary>
	/// Pushes every child out from this object's origin by (1 + explodeCoeff*multiplier). For
	/// example, local (2,0,0) with coeff 0.5 and multiplier 1 becomes (3,0,0).
	/// </summary>
	public class ValnodexExplodeController : Photon.MonoBehaviour {

		public float explodeCoeff;
		private float oldExplodeCoeff;
		private Transform[] transToExplode;
		public float multiplier = 1.0f;
		private Vector3 rotationPieces = new Vector3(270,180,0);
		public Scrollbar scrollbarExplode;

		private Dictionary<Transform,Vector3> originelPositions = new Dictionary<Transform,Vector3>();

		// Use this for initialization
		void Start () {
			// The result starts with this transform, which Update leaves in place. Positions are stored by transform, so
			// children that share a name keep their own.
			transToExplode =  this.transform.GetComponentsInChildren<Transform>();
			for(int i=0;i< transToExplode.Length;i++){
				originelPositions[transToExplode[i]] = transToExplode[i].localPosition;
			}
		}
		
		// Update is called once per frame
		void Update () {
			// Positions are only rewritten when the value changes, so an RPC value takes effect on
			// the next frame.
			if(explodeCoeff != oldExplodeCoeff){
				oldExplodeCoeff = explodeCoeff;
				for(int i=1;i< transToExplode.Length;i++){
					transToExplode[i].localPosition = originelPositions[transToExplode[i]]*(1f+explodeCoeff*multiplier);
				}
			}
		}

		public void setExplodeCoeff(float newCoeff){

			if( explodeCoeff != newCoeff){
				explodeCoeff = newCoeff;
	            // Only others receive this call; this client applies the value through Update. It
	            // is not buffered, so clients that join later do not get it.
	            photonView.RPC("ValnodexAdjustExplodeControllerCoeff", PhotonTargets.Others, newCoeff);
				
			}
		}
		
		
		[PunRPC]
		private void ValnodexAdjustExplodeControllerCoeff(float newCoeff)
		{
				explodeCoeff = newCoeff;
				
				// If the scrollbar's change event calls setExplodeCoeff, the equality check there
				// stops it from sending the value again.
				this.scrollbarExplode.value = newCoeff;
		}
	}
}
