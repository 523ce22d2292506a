/*
 * Drives the animator's look-at IK on each IK pass, aiming the head at a point built from two
 * serialized transforms. The animator is fetched once in Start.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class ActorIK : MonoBehaviour
{
	[SerializeField]
	private Transform DummyCamera;
	[SerializeField]
	private Transform DummyLookAt;
    Animator _animatorActor;
    // Use this for initialization
    public void Start() {
        _animatorActor = GetComponent<Animator>();
    }

    // Update is called once per frame
    public void Update() {
    }

    void OnAnimatorIK()
    {
        _animatorActor.SetLookAtPosition(DummyCamera.localPosition + DummyLookAt.position);
        _animatorActor.SetLookAtWeight(1);
    }
}
