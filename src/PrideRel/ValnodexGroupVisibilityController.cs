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
			// Every client that joins sends its DefaultVisible to all, which resets the group for
			// everyone already in the room.
			this.OnToggleVisibilityGroup(this.DefaultVisible);
		}
		
		public void OnToggleVisibilityGroup(bool state){
			// AllBuffered runs the call locally as well and replays it, in order, to clients that
			// join later.
			photonView.RPC("RpcToggleVisibilityGroup", PhotonTargets.AllBuffered, (object)state);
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
