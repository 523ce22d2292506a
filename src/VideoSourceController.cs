/*
 * Decides at start-up how the 360 viewer streams. A coroutine pings the address in PingAddress and
 * sets the panel manager's streaming mode to Direct if the ping completes within five seconds, or
 * to Online if it does not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using PrideRel;

public class VideoSourceController : MonoBehaviour
{
    public string PingAddress = "172.16.0.254";

    // Use this for initialization
    void Start()
    {
        StartCoroutine(CheckConnectionTPixPro());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator CheckConnectionTPixPro()
    {
        Ping pingPixPro = new Ping(PingAddress);
        Debug.Log("test pixpro: " + pingPixPro.ip);

        float startTime = Time.time;

        // Polls every 0.1 s: if the check starts at t=10 s, the loop gives up at t=15 s.
        while (!pingPixPro.isDone && Time.time < startTime + 5)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if(pingPixPro.isDone)
            VALNODEXPanelManager.Instance.Viewer360StreamingMode = StreamingMode.Direct;
        else
            VALNODEXPanelManager.Instance.Viewer360StreamingMode = StreamingMode.Online;
    }
}
