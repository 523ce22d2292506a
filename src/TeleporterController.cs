/*
 * Moves a subject standing in this trigger to one of the destination pads, raised by
 * teleportationHeightOffset on Y. OnTriggerEnter picks the subject by tag, with a Selector tag
 * standing for the panel manager's actor object, and OnTriggerExit clears it and resets the timer.
 * While a subject is inside and this pad is not marked arrived, Update teleports by the first
 * enabled mode in the order instant, delayed, button. The target pad is marked arrived so it does
 * not send the subject straight back. Actors move through SetActorPosition, other objects by their
 * transform.
 */
using UnityEngine;
using PrideRel;

public class TeleporterController : MonoBehaviour
{

    /// <summary>
    /// Checked first; when set, the delayed and button modes are ignored.
    /// </summary>
    public bool instantTeleport;
    public bool randomTeleport;
    public bool buttonTeleport;
    public string buttonName;
    /// <summary>
    /// Checked before buttonTeleport, so when both are set the timer alone decides.
    /// </summary>
    public bool delayedTeleport;

    /// <summary>
    /// Countdown in seconds. It is reset to teleportTime on each teleport and on each matching
    /// exit, so leaving the pad restarts the wait.
    /// </summary>
    private float curTeleportTime;
    public float teleportTime = 3f;

    /// <summary>
    /// Any non-empty value, the default text included, must equal the entering object's tag. Only
    /// an empty string lets every object through.
    /// </summary>
    public string objectTag = "if empty, any object will tp";

    /// <summary>
    /// Set by a matching entry and cleared by a matching exit. Update teleports only while this is
    /// true and arrived is false; arrived is cleared only when the subject itself leaves.
    /// </summary>
    private bool inside;

    //you can use more than one destination, the script will randomly pick a destinations for the object to teleport to
    public Transform[] destinationPad;

    //prevent the teleporter teleporting back to origin upon arrival
    [HideInInspector]
    public bool arrived = false;

    /// <summary>
    /// The transform that gets moved. For Selector-tagged triggers it is the actor object, not the
    /// trigger's own transform.
    /// </summary>
    private Transform subject;

    public float teleportationHeightOffset = 1f;

    /// <summary>
    /// Played after each teleport, when assigned.
    /// </summary>
    public AudioSource teleportSound;
    public AudioSource teleportPadSound;

    /// <summary>
    /// While false, a subject on the pad is not teleported.
    /// </summary>
    public bool teleportPadOn = true;

    void Start()
    {
        curTeleportTime = teleportTime;
    }

    void Update()
    {
        if (inside && !arrived)
        {
            if (teleportPadOn)
            {
                Teleport();
            }
        }
    }


    void Teleport()
    {


        if (instantTeleport == true)
        {
            int destNb = 0;
            //if randomTeleport is true, the script will pick randomly a world to go
            if (randomTeleport == true)
            {
                // Integer Random.Range excludes the maximum, so any pad can be chosen; for
                // example, 3 pads give 0, 1 or 2. Without randomTeleport, pad 0 is always used,
                // and an empty array throws at the index.
                destNb = Random.Range(0, destinationPad.Length);
            }

            // Each destination must carry a TeleporterController on the pad itself. The arrived
            // mark stops that pad from teleporting the subject while it stands there.
            destinationPad[destNb].GetComponent<TeleporterController>().arrived = true;
            //teleport the subject to the destination + heightOffset on the Y axis
            if(subject.GetComponent<VALNODEXActorController>() != null)
            {
                subject.GetComponent<VALNODEXActorController>().SetActorPosition(destinationPad[destNb].transform.position + new Vector3(0, teleportationHeightOffset, 0));
            }
            else
            {
                subject.transform.position = destinationPad[destNb].transform.position + new Vector3(0, teleportationHeightOffset, 0);
            }
            if (teleportSound != null)
            {
                teleportSound.Play();
            }

        }
        else if (delayedTeleport == true)
        {
            // Example: teleportTime 3 at 60 fps subtracts about 0.0167 per frame, so the teleport
            // fires after about 180 frames inside.
            curTeleportTime -= 1f * Time.deltaTime;
            if (curTeleportTime <= 0.0)
            {
                // Reset before moving, so the next countdown starts full.
                curTeleportTime = teleportTime;

                int destNb = 0;
                //if randomTeleport is true, the script will pick randomly a world to go
                if (randomTeleport == true)
                {
                    destNb = Random.Range(0, destinationPad.Length);
                }

                destinationPad[destNb].GetComponent<TeleporterController>().arrived = true;
                //teleport the subject to the destination + heightOffset on the Y axis
                if (subject.GetComponent<VALNODEXActorController>() != null)
                {
                    subject.GetComponent<VALNODEXActorController>().SetActorPosition(destinationPad[destNb].transform.position + new Vector3(0, teleportationHeightOffset, 0));
                }
                else
                {
                    subject.transform.position = destinationPad[destNb].transform.position + new Vector3(0, teleportationHeightOffset, 0);
                }
                if (teleportSound != null)
                {
                    teleportSound.Play();
                }
            }
        }
        else if (buttonTeleport == true)
        {
            // Each frame inside, teleports only while the button-2 check is true.
            if (VALNODEXCanvasInputModule.Instance.IsAnySelectorButtonSel2LeftDown())
            {
                if (delayedTeleport == true)
                {
                    curTeleportTime -= 1f * Time.deltaTime;
                    if (curTeleportTime <= 0.0)
                    {
                        curTeleportTime = teleportTime;

                        int destNb = 0;
                        //if randomTeleport is true, the script will pick randomly a world to go
                        if (randomTeleport == true)
                        {
                            destNb = Random.Range(0, destinationPad.Length);
                        }

                        destinationPad[destNb].GetComponent<TeleporterController>().arrived = true;
                        //teleport the subject to the destination + heightOffset on the Y axis
                        if (subject.GetComponent<VALNODEXActorController>() != null)
                        {
                            subject.GetComponent<VALNODEXActorController>().SetActorPosition(destinationPad[destNb].transform.position + new Vector3(0, teleportationHeightOffset, 0));
                        }
                        else
                        {
                            subject.transform.position = destinationPad[destNb].transform.position + new Vector3(0, teleportationHeightOffset, 0);
                        }
                        if (teleportSound != null)
                        {
                            teleportSound.Play();
                        }
                    }
                }
                else
                {
                    int destNb = 0;
                    //if randomTeleport is true, the script will pick randomly a world to go
                    if (randomTeleport == true)
                    {
                        destNb = Random.Range(0, destinationPad.Length);
                    }

                    // Here the destination's TeleporterController can also sit on a child of the
                    // pad, since GetComponentInChildren searches the pad and then its children.
                    destinationPad[destNb].GetComponentInChildren<TeleporterController>().arrived = true;
                    //teleport the subject to the destination + heightOffset on the Y axis
                    if (subject.GetComponent<VALNODEXActorController>() != null)
                    {
                        subject.GetComponent<VALNODEXActorController>().SetActorPosition(destinationPad[destNb].transform.position + new Vector3(0, teleportationHeightOffset, 0));
                    }
                    else
                    {
                        subject.transform.position = destinationPad[destNb].transform.position + new Vector3(0, teleportationHeightOffset, 0);
                    }
                    if (teleportSound != null)
                    {
                        teleportSound.Play();
                    }
                }
            }
        }

    }

    /// <summary>
    /// A later matching trigger replaces subject, so only the most recent one is teleported.
    /// </summary>
    void OnTriggerEnter(Collider trig)
    {
        if(objectTag != string.Empty)
        {
            if (trig.gameObject.tag == objectTag)
            {
                if (trig.gameObject.tag == Tags.selector)
                {
                    // Selector-tagged triggers move the actor object, not the selector.
                    subject = VALNODEXPanelManager.Instance.m_actorObject.transform;
                }
                else
                {
                    subject = trig.transform;
                }
                inside = true;
                // Button mode clears arrived on entry, so a pad marked by an earlier teleport
                // accepts a new button press.
                if (buttonTeleport == true)
                {
                    arrived = false;
                }
            }
        }
        else
        {
            subject = trig.transform;
            inside = true;
            if (buttonTeleport == true)
            {
                arrived = false;
            }
        }
    }

    void OnTriggerExit(Collider trig)
    {
        // Any matching exit clears inside and subject, but only the current subject leaving clears
        // arrived.
        if(objectTag != string.Empty)
        {
            if (trig.gameObject.tag == objectTag)
            {
                inside = false;

                curTeleportTime = teleportTime;

                // For a Selector trigger, arrived is cleared whenever subject is the actor object,
                // whichever selector left.
                if (trig.gameObject.tag == Tags.selector && subject == VALNODEXPanelManager.Instance.m_actorObject.transform)
                {
                    arrived = false;
                }
                else
                {
                    if (trig.transform == subject)
                    {
                        arrived = false;
                    }
                }

                subject = null;

            }
        }
        else
        {
            inside = false;

            curTeleportTime = teleportTime;

            if (trig.transform == subject)
            {
                arrived = false;
            }

            subject = null;

        }
    }
}
