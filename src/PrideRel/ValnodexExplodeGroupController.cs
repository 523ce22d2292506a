/*
 * Spreads a chosen set of transforms apart. Start records each listed transform's local position,
 * and whenever explodeCoeff changes, Update scales every recorded position by 1 + explodeCoeff ×
 * multiplier. setExplodeCoeff changes the value locally and sends it to the other Photon clients,
 * whose RPC handler also moves their scrollbar.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace PrideRel
{
	[RequireComponent(typeof(PhotonView))]
	public class ValnodexExplodeGroupController : Photon.MonoBehaviour {

		public Transform[] TransToExplode;

		public float explodeCoeff;
		private float oldExplodeCoeff;
		public float multiplier = 1.0f;
		private Vector3 rotationPieces = new Vector3(270,180,0);
		public Scrollbar scrollbarExplode;

		private Dictionary<Transform,Vector3> originelPositions = new Dictionary<Transform,Vector3>();

		// Use this for initialization
		void Start () {
			if(TransToExplode == null){
				Debug.LogError("No transform to explode in TransToExplode");
			}else if(TransToExplode.Length == 0){
				Debug.LogError("No transform to explode in TransToExplode");
			}
			
			for(int i=0;i< TransToExplode.Length;i++){
				// Stored by transform, so listed transforms that share a name keep their own
				// position.
				originelPositions[TransToExplode[i]] = TransToExplode[i].localPosition;
			}
		}
		
		// Update is called once per frame
		void Update () {
			if(explodeCoeff != oldExplodeCoeff){
				oldExplodeCoeff = explodeCoeff;
				for(int i=0;i< TransToExplode.Length;i++){
					// Scaling from the stored position rather than the current one keeps changes
					// from compounding: with coefficient 0.5 and multiplier 1, a piece at (2,0,0)
					// goes to (3,0,0), and returns to (2,0,0) at 0.
					TransToExplode[i].localPosition = originelPositions[TransToExplode[i]]*(1f+explodeCoeff*multiplier);
				}
			}
		}
		
		public void setExplodeCoeff(float newCoeff){
			
			// Only a changed value is applied and sent, and it goes to the other clients, not back
			// to this one.
			if( explodeCoeff != newCoeff){
				explodeCoeff = newCoeff;
	            photonView.RPC("ValnodexAdjustExplodeControllerCoeff", PhotonTargets.Others, newCoeff);
			}
		}
		
		
		[PunRPC]
		private void ValnodexAdjustExplodeControllerCoeff(float newCoeff)
		{
			explodeCoeff = newCoeff;
			
			this.scrollbarExplode.value = newCoeff;
		}
	}
}
