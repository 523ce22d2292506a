using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Behaviour with empty Start and Update; attaching it has no runtime effect.
/// </summary>
public class TestRenderQueue : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
