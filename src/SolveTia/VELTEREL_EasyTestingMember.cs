/*
 * When Start runs, raises the static registerTestObject event with its own GameObject, but only if
 * a handler is subscribed.
 */
using System;
using UnityEngine;

namespace SolveTia {
    public sealed class VELTEREL_EasyTestingMember : MonoBehaviour {

        public static event Action<GameObject> registerTestObject;
	    // Use this for initialization
	    void Start () {
            if(registerTestObject != null)
                registerTestObject(this.gameObject);
        }
	
    }
}
