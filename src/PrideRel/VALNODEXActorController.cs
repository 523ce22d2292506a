/*
 * Abstract base for the actor controllers. Awake caches the required Rigidbody before calling
 * Init, so subclasses can already use m_RigidBody there. It also declares the avatar, camera,
 * position and input hooks that each variant fills in.
 */
using UnityEngine;

namespace PrideRel
{
    /// <summary>
    /// Joueur
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public abstract class VALNODEXActorController : MonoBehaviour
    {
        [SerializeField]
        protected Transform dummyCamera;

        [SerializeField]
        protected Transform dummyLookAt;

        [SerializeField]
        public Transform ActorAvatar;

        protected Animator avatarAnimator;

        // sommes nous en train de bouger.
        public bool CanMove = false;

        protected Rigidbody m_RigidBody;


        private bool flyMode;

        public bool FlyMode
        {
            get { return flyMode; }
            set
            {
                flyMode = value;
                // Flying turns off gravity and all collision detection; leaving fly mode turns
                // both back on.
                m_RigidBody.useGravity = !value;
                m_RigidBody.detectCollisions = !value;
            }
        }

        protected PhotonView photonView;

        // Use this for initialization
        private void Awake ()
	    {
	        m_RigidBody = GetComponent<Rigidbody>();
            Init();
	    }

        protected abstract void Init();

        protected abstract void ChooseAvatarModeleBase();

        public abstract void ApplyCameraRotations(Vector3 camRot);

        public abstract void SetActorPosition(Vector3 actorPos);

        public abstract Vector3 GetCameraAnchorPos();

        protected abstract Vector3 GetInput();

    }
}
