/*
 * Logs a line each time Unity calls the trigger enter, trigger exit or animator IK callback.
 */
using UnityEngine;

public class OrderTester : MonoBehaviour {

    private void OnTriggerEnter()
    {
        Debug.Log("OnTriggerEnter()");
    }
    private void OnTriggerExit()
    {
        Debug.Log("OnTriggerExit()");
    }

    private void OnAnimatorIK()
    {
        Debug.Log("OnAnimatorIK()");
    }


}
