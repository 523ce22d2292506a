using UnityEngine;


/// <summary>
/// Same ownership rule as CanDragNetwork, but touching other objects does not take them over.
/// </summary>
public class CanRotateNetwork : Photon.MonoBehaviour {

    private Rigidbody m_RigidBody;
    private bool m_IsDragging;

    // Use this for initialization
    void Start () {
        m_RigidBody = GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void Update () {
        // If I'm the owner of this object, I can rotate it.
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

    /// <summary>
    /// Sent through Photon. While isDragging is true, the body is frozen and gravity is off.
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
