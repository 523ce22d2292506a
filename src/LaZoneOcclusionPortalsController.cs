/*
 * Switches two occlusion portals and two objects depending on where the local player is. Init,
 * which Start does not call, sets the first state from the configured actor type. OnTriggerExit
 * then flips that state whenever the local player leaves the trigger.
 */
using UnityEngine;

public class LaZoneOcclusionPortalsController : MonoBehaviour
{
    public OcclusionPortal upPortal;
    public OcclusionPortal downPortal;
    public GameObject Turbine;
    public GameObject GrandChantier;

    // Use this for initialization
    void Start()
    {
    }
    public void Init() {
        // Actor types other than ThirdPerson and Scale leave the portals and objects unchanged.
        if (PrideRel.VALNODEXConfigManager.Instance.actorType == PrideRel.ActorType.ThirdPerson) {
            upPortal.open = true;
            downPortal.open = true;
            Turbine.SetActive(true);
            GrandChantier.SetActive(true);
        } else if (PrideRel.VALNODEXConfigManager.Instance.actorType == PrideRel.ActorType.Scale) {
            upPortal.open = true;
            downPortal.open = false;
            Turbine.SetActive(false);
            GrandChantier.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == Tags.player && other.gameObject.GetComponent<PhotonView>().isMine)
        {
            // Leaving above this object's origin opens the upper portal and hides both objects,
            // and leaving at or below it does the reverse.
            if (other.gameObject.transform.position.y > gameObject.transform.position.y) {
                upPortal.open = true;
                downPortal.open = false;
                Turbine.SetActive(false);
                GrandChantier.SetActive(false);
            } else {
                upPortal.open = false;
                downPortal.open = true;
                Turbine.SetActive(true);
                GrandChantier.SetActive(true);
            }
        }
    }
}
