/*
 * Drives a networked pointer along a controller's ray. On the owning client, each frame casts the
 * ray, places the selector at the hit distance, and broadcasts a SelectorState through an RPC only
 * when the state changes. SetSelectorState, SetButtons, AdjustSelectedObjectEditMode and
 * AdjustFreeMoveMode are Photon RPCs that update ActionState or Animator parameters, or reparent
 * an object under the selector. OnPhotonSerializeView streams position and beam width from the
 * owner to remote copies. Every client redraws the beam each frame from its parent to the
 * selector.
 */
using UnityEngine;
using PrideRel;
using DG.Tweening;

public class SelectorStateMachine : Photon.MonoBehaviour
{

    /// <summary>
    /// When false, the owner disables its renderer and beam in Start. AdjustSelectorPosition later
    /// turns the renderer on for hits, but the beam stays disabled.
    /// </summary>
    [SerializeField]
    public bool AlwaysShowBeam = false;

    [SerializeField]
    public Material selectorIdle;

    [SerializeField]
    public Material selectorOverDesignObject;

    [SerializeField]
    public Material selectorOverDesignHandle;

    [SerializeField]
    public Material selectorFreeMove;

    /// <summary>
    /// Assigned from outside. While it is null, Update skips all owner-side work and only redraws
    /// the beam.
    /// </summary>
    private VALNODEXSelectorBase m_SelectorController;

    public VALNODEXSelectorBase SelectorController
    {
        get { return m_SelectorController; }
        set { m_SelectorController = value; }
    }

	/// <summary>
	/// Written here only by SetSelectorState. The owner compares against it so that an unchanged
	/// state is not sent again.
	/// </summary>
	[SerializeField]
    public SelectorState ActionState;

    /// <summary>
    /// Set on hits against CanDesign or CanDrag objects. It is cleared only when the controller is
    /// inactive or nothing is hit, so hits on other tags, handles or UI keep the previous value.
    /// </summary>
    public GameObject overedObject;
    public GameObject SelectedObject;

    /// <summary>
    /// Holds the parent an object had before free move, so that leaving free move can put it back.
    /// </summary>
    private Transform _parentMovingObject;
    private Animator _animatorSelector;

    public Renderer m_selectorRenderer;
    public LineRenderer _eyesBeam;

    /// <summary>
    /// x is the start width and y the end width passed to SetWidth. The owner computes them each
    /// frame; remote copies read them from the stream.
    /// </summary>
    private Vector2 beamWidth;

    public RaycastHit hit;
    /// <summary>
    /// Used only for the second raycast, after the DesignColliders layer gave no hit.
    /// </summary>
    public LayerMask layerMask;


    /// <summary>
    /// Local offset with only z set, to the distance of the current hit. It is reset to zero at
    /// each call.
    /// </summary>
    private Vector3 newSelectorPos = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        // The Animator gets the ownership flag so it can branch on it. The beam is searched among
        // the parent's children, so it can sit on a sibling.
        _animatorSelector = GetComponent<Animator>();
        _animatorSelector.SetBool("IsMinePhotonView", photonView.isMine);
        _eyesBeam = transform.parent.GetComponentInChildren<LineRenderer>();
        m_selectorRenderer = GetComponent<Renderer>();

        // if selector is mine and the beam is not always shown, hide it.
        if (photonView.isMine && AlwaysShowBeam == false)
        {
            m_selectorRenderer.enabled = false;
            if (_eyesBeam != null) _eyesBeam.enabled = false;
        }

        // This only sets the starting state. The owner re-enables the renderer on later hits, and
        // remote copies do so in OnPhotonSerializeView.
        if (VALNODEXConfigManager.Instance.viewerType == ViewerType.CastAR)
        {
            m_selectorRenderer.enabled = false;
        }
    }


    private void OnDestroy()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Check for my own controller
        if (m_SelectorController != null && photonView.isMine)
        {
            // Adjust position
            AdjustSelectorPosition();
            // Both steps read the controller's buttons, so they run only on the owner with a
            // controller set.
            ComputeBeamWidth();
            AdjustButtons();
        }
       // Runs on every client, so remote beams follow the streamed selector position.
       AdjustBeamPosition();

    }

    /// <summary>
    /// Searches the hovered object itself and then upward through its ancestors. Returns null when
    /// nothing is hovered or no PhotonView is found.
    /// </summary>
    public PhotonView GetOveredObjectPhotonView()
    {
        PhotonView pv = null;
        if (overedObject != null)
        {
            pv = overedObject.GetComponent<PhotonView>();
            if (pv == null)
            {
                pv = overedObject.GetComponentInParent<PhotonView>();
                if (pv == null && overedObject.transform.parent != null)
                {
                    // Only reached when the object has a parent; a root object with no PhotonView
                    // gets null.
                    pv = overedObject.transform.parent.GetComponentInParent<PhotonView>();
                }
            }
        }
        return pv;
    }

    /// <summary>
    /// Same upward search as GetOveredObjectPhotonView, applied to SelectedObject.
    /// </summary>
    public PhotonView GetSelectedObjectPhotonView()
    {
        PhotonView pv = null;
        if (SelectedObject != null)
        {
            pv = SelectedObject.GetComponent<PhotonView>();
            if (pv == null)
            {
                pv = SelectedObject.GetComponentInParent<PhotonView>();
                if (pv == null)
                {
                    pv = SelectedObject.transform.parent.GetComponentInParent<PhotonView>();
                }
            }
        }
        return pv;
    }

    /// <summary>
    /// The checks run in priority order: a visible UI cursor, then an inactive controller, then a
    /// DesignColliders hit, then a layerMask hit, else no hit. Example: with the UI cursor active
    /// and a design object behind it, the state becomes OverUI and the selector sits at the cursor
    /// distance, not on the object.
    /// </summary>
    private void AdjustSelectorPosition()
    {
        // Check for null controller
        if (m_SelectorController == null)
        {
            return; // exit
        }

        newSelectorPos = Vector3.zero;



        if (m_SelectorController.CursorRecTrans.gameObject.GetActive())
        {
            m_selectorRenderer.enabled = false;
            newSelectorPos.z = SelectorController.GetSelectorCursorDistance();
            // Sent only when the state differs, so a steady state adds no network traffic.
            if (ActionState != SelectorState.OverUI)
            {
                    photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.OverUI);
                 
            }
        }
        else if (!m_SelectorController.IsActive())
        {
            m_selectorRenderer.enabled = false;
            overedObject = null;
            newSelectorPos.z = 0;
            if (ActionState != SelectorState.Idle)
            {
               
                    photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.Idle);
              
            }
        }
        else if (Physics.Raycast(m_SelectorController.GetSelectorRay(), out hit,  float.MaxValue,LayerMask.GetMask("DesignColliders")))
        {
            m_selectorRenderer.enabled = true;
            newSelectorPos.z = hit.distance;
            if (ActionState != SelectorState.OverDesignHandle)
            {
                    photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.OverDesignHandle);
                 
            }
        }
        else if (Physics.Raycast(m_SelectorController.GetSelectorRay(), out hit,  float.MaxValue, layerMask))
        {
            m_selectorRenderer.enabled = true;
            newSelectorPos.z = hit.distance;
            if (hit.collider.gameObject.tag == Tags.canDesign)
            {

                overedObject = hit.collider.gameObject;
                if (ActionState != SelectorState.OverDesignObject)
                {
                        photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.OverDesignObject);
                  
                }
            }
            else if (hit.collider.gameObject.tag == Tags.canDrag)
            {
                overedObject = hit.collider.gameObject;

                    // A dragged object in FreeMove stays in FreeMove; hovering a drag target does
                    // not switch it back to OverDragObject.
                    if (ActionState != SelectorState.OverDragObject && ActionState != SelectorState.FreeMove)
                    {
                        photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.OverDragObject);
                    }
                
            }
            else
            {
                // A hit on any other tag still places the selector at the hit, but sets Idle.
                if (ActionState != SelectorState.Idle)
                {
                        photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.Idle);
                  
                }
            }
        }
        else
        {
            m_selectorRenderer.enabled = false;
            overedObject = null;
            newSelectorPos.z = 0;
            if (ActionState != SelectorState.Idle)
            {
                
                    photonView.RPC("SetSelectorState", PhotonTargets.All, (int)SelectorState.Idle);
               
            }
        }
        // In FreeMove the local position is left where it is, so an object reparented under the
        // selector keeps its distance.
        if (photonView.isMine)
  		{
            if (ActionState != SelectorState.FreeMove)
            {
                transform.localPosition = newSelectorPos;
            }
        }
    }

    private void AdjustBeamPosition()
    {
        if (_eyesBeam != null)
        {
            // Point 0 is the beam's parent position and point 1 the selector's world position.
            _eyesBeam.SetPosition(0, _eyesBeam.transform.parent.position);
            _eyesBeam.SetPosition(1, transform.position);
        }
    }

    private void AdjustButtons()
    {
        if (ActionState != SelectorState.OverUI)
        {
			// Sent every frame while not over UI, not only on a change, so held buttons reach
			// every client's Animator.
			photonView.RPC("SetButtons", PhotonTargets.All, SelectorController.ButtonSel1LeftPressed (), SelectorController.ButtonSel2LeftPressed ());
        }
    }

    private void ComputeBeamWidth()
    {
        bool isSelButton2LDown = SelectorController.ButtonSel2LeftPressed();

        // Example: idle gives 0.02 at both ends; with button 2 held the beam goes from 0.05 at the
        // start to 0.025 at the end.
        beamWidth.x = 0.02f;
        beamWidth.y = 0.02f;

        if (isSelButton2LDown)
        {
            beamWidth.x = 0.05f;
            beamWidth.y = 0.025f;
        }
        if (_eyesBeam != null)
            _eyesBeam.SetWidth(beamWidth.x, beamWidth.y);
    }

    [PunRPC]
    void SetButtons(bool isSelButton1LDown, bool isSelButton2LDown)
    {
        if (_animatorSelector != null)
        {
            _animatorSelector.SetBool("SelButton1L", isSelButton1LDown);
            _animatorSelector.SetBool("SelButton2L", isSelButton2LDown);
        }
    }

    [PunRPC]
    void AdjustFreeMoveMode(bool entering, int objectViewID)
    {
        // Entering and leaving must come in pairs. A second entering in a row would overwrite the
        // saved parent with this selector.
        overedObject = PhotonView.Find(objectViewID).gameObject;

        // The object's PhotonView is disabled while it is parented here, so the object moves with
        // the selector's streamed position. Leaving restores the saved parent and re-enables the
        // view.
        if (entering)
        {
            _parentMovingObject = overedObject.transform.parent;
            overedObject.GetComponent<PhotonView>().enabled = false;
            overedObject.transform.parent = this.gameObject.transform;
        }
        else
        {
            overedObject.transform.parent = _parentMovingObject;
            overedObject.GetComponent<PhotonView>().enabled = true;
            _parentMovingObject = null;
        }
    }

    [PunRPC]
    void SetSelectorState(int state)
    {
        // Senders pass (int)state, so this cast relies on SelectorState's numeric values.
        ActionState = (SelectorState)state;
        if (_animatorSelector != null)
            _animatorSelector.SetInteger("SelectorState", (int)ActionState);
    }

    [PunRPC]
    void AdjustSelectedObjectEditMode(int state)
    {
        if (_animatorSelector != null)
            _animatorSelector.SetInteger("SelectedObjectEditMode", state);
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Reads must mirror writes in number and order: position, width x, then width y.
        if (stream.isWriting)
        {
            //We own this player: send the others our data
            stream.SendNext(transform.position);
            stream.SendNext(beamWidth.x);
            stream.SendNext(beamWidth.y);
        }
        else
        {
            //Network player, receive data
            transform.position = (Vector3)stream.ReceiveNext();
            // if the selector is in front of the collider, don't show it.
            if (m_selectorRenderer != null)
            {
                // A local z below 0.01 means the selector sits at the ray origin, as when the
                // owner set z to 0 for no hit, so remote copies hide it.
                if (transform.localPosition.z < 0.01f)
                {
                    m_selectorRenderer.enabled = false;
                }
                else
                {
                    m_selectorRenderer.enabled = true;
                }
            }
            beamWidth.x = (float)stream.ReceiveNext();
            beamWidth.y = (float)stream.ReceiveNext();

            if (_eyesBeam != null) _eyesBeam.SetWidth(beamWidth.x, beamWidth.y);

        }
    }
}
