/*
 * Shows a name on a floating note that keeps facing the main camera. Start finds the child
 * TypogenicText and fills it from nameObject or from the parent PhotonView's owner, hiding it on
 * the local player's own note. Update turns and scales the note as the camera moves, and SetText
 * can replace the text later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PrideRel;

public class NoteFaceToOwnerActor : MonoBehaviour
{

    public GameObject nameObject;
    TypogenicText textToShow;
    Vector3 newAngles = new Vector3(0, 0, 0);
    Vector3 newScale = new Vector3(0.01f, 0.01f, 0.01f);
    public float sizeCoeff = 0.001f;
    // Use this for initialization

    void Start()
    {
        textToShow = this.gameObject.GetComponentInChildren<TypogenicText>();

        if (nameObject != null)
        {
            textToShow.Text = nameObject.name;
        }
        else
        {
            string actorName = this.gameObject.transform.parent.GetComponent<PhotonView>().owner.name;
            textToShow.Text = actorName;
            // This check runs only on the owner-name path, so a note with nameObject set is never
            // hidden here.
            if (this.gameObject.transform.parent.GetComponent<PhotonView>().isMine)
            {
                textToShow.gameObject.SetActive(false);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Camera.main != null)
        {
            transform.LookAt(Camera.main.transform, transform.up);
            newAngles.Set(transform.eulerAngles.x, transform.eulerAngles.y, 0);
            transform.eulerAngles = newAngles;

            float scaleValue = Math.Max(sizeCoeff * Vector3.Distance(this.gameObject.transform.position, Camera.main.transform.position), 0.02f);
            newScale.Set(scaleValue, scaleValue, scaleValue);
            transform.localScale = newScale;
        }
    }
    /// <summary>
    /// textToShow is found in Start, so this method must be called after Start has run.
    /// </summary>
    public void SetText(string newText) {
        textToShow.Text = newText;
    }
}
