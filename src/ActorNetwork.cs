/*
 * Networked behaviour of one actor. The owner hides its own name tag, broadcasts its TeamSpeak
 * talking state by RPC, and streams the dummy camera's pitch and local position. Remote copies
 * ease toward the received pitch. On every copy, a talking actor's name outline turns green and
 * the actor list is refreshed. Touching a draggable object requests its Photon ownership, and a
 * Teleport RPC moves the actor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActorNetwork : Photon.MonoBehaviour {

    [SerializeField]
    private Transform dummyCamera;

    [SerializeField]
    private GameObject ActorNameObject;

    private Text textActor;

    private Outline textActorOutline;

    private bool isTalkingChanged;

    private bool statusTalking;
    public bool RemoteStatusTalking;

    /// <summary>
    /// Latest pitch received from the owner; remote copies ease dummyCamera toward it every frame.
    /// </summary>
    private Quaternion dummyCameraRotationCorrect;

    private void Start()
    {
        dummyCameraRotationCorrect = dummyCamera.localRotation;

        textActorOutline = ActorNameObject.GetComponentInChildren<Outline>();

        if (photonView.isMine)
        {
            ActorNameObject.SetActive(false);
            // The handler only records the change and Update sends the RPC, so several changes
            // between two frames go out as one RPC carrying the latest status.
            TeamSpeakCallbacks.onTalkStatusChangeEvent += onTalkStatusChangeEvent;
        }
    }

    void Update()
    {
        // On remote copies the factor deltaTime*20 closes about a third of the remaining angle per
        // frame at 60 fps; Lerp clamps it to 1 on slow frames.
        if (!photonView.isMine)
        {
            // Update dummy camera rotation.
            dummyCamera.localRotation = Quaternion.Lerp(dummyCamera.localRotation, dummyCameraRotationCorrect, Time.deltaTime * 20.0f);
        }
        else
        {
            if(isTalkingChanged)
            {
                // PhotonTargets.All also runs OnActorTalking on the owner itself, so its own
                // outline and list update too.
                photonView.RPC("OnActorTalking", PhotonTargets.All, statusTalking);
                isTalkingChanged = false;
            }
        }
    }

    void onTalkStatusChangeEvent(ulong serverConnectionHandlerID, int status, int isReceivedWhisper, ushort clientID)
    {
        // Events for other TeamSpeak clients are ignored. Any status other than STATUS_TALKING
        // counts as silent.
        TeamSpeakClient tsClient = TeamSpeakClient.GetInstance();

        // local client talk status changed
        if (clientID == tsClient.GetClientID())
        {
            // local client start talking
            if (status == (int)TeamSpeakTalkStatus.STATUS_TALKING)
            {
                statusTalking = true;
            }
            else
            {
                statusTalking = false;
            }

            isTalkingChanged = true;
        }
        
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Reads must follow the write order: pitch first, then position. Only the x euler angle is
        // sent, so the receiver rebuilds a pure pitch about the right axis.
        if (stream.isWriting)
        {
            // Data to server.
            stream.SendNext(dummyCamera.localRotation.eulerAngles.x);
            stream.SendNext(dummyCamera.localPosition);
        }
        else
        {
            // Data from server.
            dummyCameraRotationCorrect = Quaternion.AngleAxis((float)stream.ReceiveNext(), Vector3.right);
            // The position is applied at once, unlike the smoothed pitch.
            dummyCamera.localPosition = (Vector3)stream.ReceiveNext();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == Tags.canDrag)
        {
            // Ownership is requested only for objects this client does not already own.
            if (!collision.gameObject.GetComponent<PhotonView>().isMine)
            {
                collision.gameObject.GetComponent<PhotonView>().RequestOwnership();
            
            }
        }
    }

    [PunRPC]
    void Teleport(Vector3 newPos)
    {
        Debug.Log("Teleport Location: " + newPos.ToString());
        this.gameObject.transform.position = newPos;
    }

    [PunRPC]
    void OnActorTalking(bool isTalking)
    {
        RemoteStatusTalking = isTalking;

        PrideRel.VALNODEXPanelManager.Instance.UpdateActorList();
        

        // Green outline while talking, white otherwise.
        if (isTalking)
        {
            textActorOutline.effectColor = Color.green;
        }
        else
        {
            textActorOutline.effectColor = Color.white;
        }
    }
}
