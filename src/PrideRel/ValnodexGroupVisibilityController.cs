using UnityEngine;
using UnityEngine.UI;

namespace PrideRel
{
	/// <summary>
	/// Shows or hides a group of objects for every participant and keeps the toggle UI in step with
	/// it.
	/// </summary>
	public class ValnodexGroupVisibilityController : Photon.PunBehaviour {

		[Header("Target Objects")]
		public GameObject[] TargetObjects;

		[Space(3)]
		[Header("Toggle Commandes")]
		public bool DefaultVisible = false;
		public Toggle[] ToggleCommandes;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public override void OnJoinedRoom()
		{
			// A client that joins shows DefaultVisible itself; the buffered calls of the room, replayed
			// after this, then bring it to the shared state.
			this.RpcToggleVisibilityGroup(this.DefaultVisible);
		}
		
		public void OnToggleVisibilityGroup(bool state){
			// A toggle set by RpcToggleVisibilityGroup calls this with the state its targets already
			// show, which is not sent again.
			if(this.TargetObjects.Length > 0 && this.TargetObjects[0].activeSelf == state)
			{
				return;
			}
			// AllBuffered runs the call locally as well and replays it, in order, to clients that
			// join later.
			photonView.RPC("RpcToggleVisibilityGroup", PhotonTargets.AllBuffered, state);
		}

		[PunRPC]
		private void RpcToggleVisibilityGroup (bool state)
		{
			foreach(GameObject TargetObject in this.TargetObjects)
			{
				TargetObject.SetActive(state);
			}

			foreach(Toggle TogCmd in this.ToggleCommandes)
			{
				// Toggles are set on every client so each UI shows the shared state.
				TogCmd.isOn = state;

				if(state)
				{
					TogCmd.GetComponentInChildren<Text>().text = "Status Visible";
				}else{
					TogCmd.GetComponentInChildren<Text>().text = "Status Non visible";
				}
			}

		}
		
	}
}
