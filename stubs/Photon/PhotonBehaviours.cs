// Stand-in for PUN classic's namespace Photon: Photon.MonoBehaviour and Photon.PunBehaviour (Photon stand-in, see README).
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        private PhotonView pvCache;

        public PhotonView photonView
        {
            get
            {
                if (pvCache == null)
                {
                    pvCache = PhotonView.Get(this);
                }
                return pvCache;
            }
        }
    }

    // PUN sends its callbacks by name to every behaviour; this base only declares them so
    // scripts can override them.
    public class PunBehaviour : Photon.MonoBehaviour
    {
        /// <summary>
        /// PUN's PunBehaviour declares further callbacks, such as OnCreatedRoom, OnLeftRoom and
        /// OnPhotonJoinRoomFailed; this stub declares only these twelve.
        /// </summary>
        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
        }

        public virtual void OnDisconnectedFromPhoton()
        {
        }

        public virtual void OnCustomAuthenticationResponse(Dictionary<string, object> data)
        {
        }

        public virtual void OnCustomAuthenticationFailed(string debugMessage)
        {
        }

        public virtual void OnJoinedLobby()
        {
        }

        public virtual void OnLeftLobby()
        {
        }

        public virtual void OnReceivedRoomListUpdate()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
        }

        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
        }

        public virtual void OnWebRpcResponse(OperationResponse response)
        {
        }
    }
}
