/*
 * Pushes rigidbodies in its trigger along the conveyor's negative right axis each physics step. It
 * tracks only bodies whose PhotonView belongs to the local player, so each client moves its own
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConveyorController : MonoBehaviour {

    List<Rigidbody> ObjectToTransport = new List<Rigidbody>();

    Rigidbody lastObject;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void FixedUpdate()
    {
        // A destroyed body gives no trigger exit, so it is dropped here.
        ObjectToTransport.RemoveAll(body => body == null);
        foreach(Rigidbody body in ObjectToTransport)
        {
            if (!body.isKinematic)
            {
                // The impulse is applied only while the body is below 1 unit per second. A unit
                // impulse on a body of mass 2 adds 0.5 to its speed per step.
                if (body.velocity.magnitude < 1)
                {
                    body.AddForce(-transform.right, ForceMode.Impulse);
                }
            }
            else
            {
                // Kinematic bodies are not pushed: their horizontal velocity is cleared and they
                // are queued to leave the list.
                body.velocity = new Vector3(0, body.velocity.y, 0);
                lastObject = body;
            }
        }

        // Only one kinematic body is removed per physics step, after the loop, because removing
        // inside the foreach would break enumeration.
        if(lastObject != null)
        {
            ObjectToTransport.Remove(lastObject);
            lastObject = null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<PhotonView>() != null && other.gameObject.GetComponent<PhotonView>().owner == PhotonNetwork.player)
        {
            if (other.gameObject.GetComponent<Rigidbody>() != null && other.gameObject.tag != Tags.selector)
            {
                ObjectToTransport.Add(other.gameObject.GetComponent<Rigidbody>());
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // There is no ownership check here, and removing a body that is not in the list changes
        // nothing.
        if (other.gameObject.GetComponent<Rigidbody>() != null && other.gameObject.tag != Tags.selector)
        {
            Debug.Log("out");
            ObjectToTransport.Remove(other.gameObject.GetComponent<Rigidbody>());
        }
    }
}
