using UnityEngine;


/// <summary>
/// Only the owning client simulates this body. On every other client it stays kinematic.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CanDragNetwork : Photon.MonoBehaviour {

    private Rigidbody m_RigidBody;
    private bool m_IsDragging;

    // Use this for initialization
    void Start () {
        m_RigidBody = GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void Update () {
        // If I'm the owner of this object, I can move it.
        if (photonView.isMine && !m_IsDragging)
        {
            m_RigidBody.isKinematic = false;
        }
        // else the rigidbody should be freezed
        else
        {
            m_RigidBody.isKinematic = true;
        }
    }

    // Called when collision with another collider appends
    void OnCollisionEnter(Collision collision)
    {
        // If it's a "CanDrag" object and I'm not the owner, thus I can take it.
        if (collision.gameObject.tag == Tags.canDrag && PhotonNetwork.connected && !collision.gameObject.GetComponent<PhotonView>().isMine)
        {
            // Touching a CanDrag object takes over its physics. The connected check keeps offline
            // sessions from sending requests.
            collision.gameObject.GetComponent<PhotonView>().RequestOwnership();
        }
    }

    /// <summary>
    /// Sent through Photon. While dragging, the body neither simulates nor falls.
    /// </summary>
    [PunRPC]
    private void SetIsDragging(bool isDragging)
    {
        m_IsDragging = isDragging;
        // if true, I can't manipulate this object
        if (isDragging)
        {
            m_RigidBody.isKinematic = true;
            m_RigidBody.useGravity = false;
        }
        // else I can
        else
        {
            m_RigidBody.isKinematic = false;
            m_RigidBody.useGravity = true;
        }
    }
}
