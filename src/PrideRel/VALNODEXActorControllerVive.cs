/*
 * Actor controller for a tracked VR headset, steered by the NewtonVR left hand. The touchpad
 * value, scaled by the hand's forward vector, is the movement input. ApplyCameraRotations keeps
 * the avatar and capsule under the headset horizontally. Physics uses the Rigidbody with rotation
 * frozen and gravity applied as a manual force. Fly mode sets velocity along the actor's axes.
 * Walking pushes velocity toward a target with a capped change per step, and an Axis0 press jumps
 * to jumpHeight.
 */
using NewtonVR;
using Valve.VR;
using UnityEngine;

namespace PrideRel {
    [RequireComponent(typeof(CapsuleCollider))]
    public class VALNODEXActorControllerVive : VALNODEXActorController
    {

        public Transform BoneCamera;
        private NewtonVR.VALNODEXHand hand;
        public float speed = 10.0f;
        /// <summary>
        /// Applied as a force on every walking step, because Init turns the Rigidbody's own gravity
        /// off.
        /// </summary>
        public float gravity = 10.0f;
        public float maxVelocityChange = 10.0f;
        public bool canJump = true;
        public float jumpHeight = 2.0f;
        private bool grounded = false;

        private CapsuleCollider m_Capsule;
        private Vector3 m_GroundContactNormal;
        private bool m_Jump, m_PreviouslyGrounded, m_Jumping, m_IsGrounded;

        protected override void Init()
        {
            m_Capsule = GetComponent<CapsuleCollider>();
            photonView = PhotonView.Get(this);
            ChooseAvatarModeleBase();
            // Without a VALNODEXPlayer, hand stays unset and GetInput returns zero.
            if (NewtonVR.VALNODEXPlayer.Instance != null)
                hand = NewtonVR.VALNODEXPlayer.Instance.LeftHand;

            // Frozen rotation stops collisions from tipping the actor over.
            m_RigidBody.freezeRotation = true;
            m_RigidBody.useGravity = false;

        }

        protected override void ChooseAvatarModeleBase()
        {

            // Models are found under the ActorAvatar child, and their bone paths are resolved from
            // ActorAvatar.
            GameObject modelAvatarBase = transform.Find("ActorAvatar/ModelAvatarBase").gameObject;
            GameObject astronautBase = transform.Find("ActorAvatar/AstronautBase").gameObject;
            GameObject mercenarySoldierAvatar = transform.Find("ActorAvatar/MercenarySoldier").gameObject;

            // The root Animator takes over the chosen model's controller and avatar, and the
            // model's own Animator is disabled.
            avatarAnimator = gameObject.GetComponent<Animator>();

            // Any name other than the first two falls through to MercenarySoldier.
            switch (VALNODEXConfigManager.Instance.actorAvatarModele)
            {
                case "ModelAvatarBase":
                    modelAvatarBase.SetActive(true);
                    astronautBase.SetActive(false);
                    mercenarySoldierAvatar.SetActive(false);
                    BoneCamera = ActorAvatar.Find("ModelAvatarBase/baseAvatar/ORG-hips/ORG-spine/ORG-ribs/ORG-neck/ORG-head/ORG-camera");
                    avatarAnimator.runtimeAnimatorController = modelAvatarBase.GetComponent<Animator>().runtimeAnimatorController;
                    avatarAnimator.avatar = modelAvatarBase.GetComponent<Animator>().avatar;
                    modelAvatarBase.GetComponent<Animator>().enabled = false;
                    break;

                case "AstronautBase":
                    modelAvatarBase.SetActive(false);
                    astronautBase.SetActive(true);
                    mercenarySoldierAvatar.SetActive(false);
                    BoneCamera = ActorAvatar.Find("AstronautBase/AstronautAvatar/ORG-hips/ORG-spine/ORG-ribs/ORG-neck/ORG-head/ORG-camera");
                    avatarAnimator.runtimeAnimatorController = astronautBase.GetComponent<Animator>().runtimeAnimatorController;
                    avatarAnimator.avatar = astronautBase.GetComponent<Animator>().avatar;
                    astronautBase.GetComponent<Animator>().enabled = false;
                    break;

                case "MercenarySoldier":
                default:
                    modelAvatarBase.SetActive(false);
                    astronautBase.SetActive(false);
                    mercenarySoldierAvatar.SetActive(true);
                    BoneCamera = ActorAvatar.Find("MercenarySoldier/CBH Dummy_Model/CBH Pelvis/CBH Spine/CBH Spine1/CBH Spine2/CBH Neck/CBH Head/CBH Camera");
                    avatarAnimator.runtimeAnimatorController = mercenarySoldierAvatar.GetComponent<Animator>().runtimeAnimatorController;
                    avatarAnimator.avatar = mercenarySoldierAvatar.GetComponent<Animator>().avatar;
                    mercenarySoldierAvatar.GetComponent<Animator>().enabled = false;
                    break;

            }

        }



        void FixedUpdate()
        {

            if(FlyMode)
            {
                // always move along the camera forward as it is the direction that it being aimed at
                Vector3 input = GetInput();


                // The body moves only for the owner with CanMove set and some input; otherwise
                // only drag 5 is set. Full touchpad with hand forward (0,0.6,0.8) on an unrotated
                // actor gives velocity (0,1.8,2.4).
                if (CanMove && photonView.isMine && (Mathf.Abs(input.x) > float.Epsilon || Mathf.Abs(input.y) > float.Epsilon || Mathf.Abs(input.z) > float.Epsilon))
                {
                    // always move along the camera forward as it is the direction that it being aimed at
                    Vector3 desiredMove = transform.right * input.x + transform.up * input.y + transform.forward * input.z;

                    float flyspeed = 3;

                    desiredMove.x = desiredMove.x * flyspeed;
                    desiredMove.y = desiredMove.y * flyspeed;
                    desiredMove.z = desiredMove.z * flyspeed;

                    m_RigidBody.velocity = desiredMove;
                }
                else
                {
                    m_RigidBody.drag = 5;
                }
            }
            else
            {

                Vector3 input = GetInput();
                if (CanMove && photonView.isMine)
                {
                    // Direction is always sent as 0; only speed follows input.z.
                    if (photonView.isMine)
                    {
                        avatarAnimator.SetFloat("speed", input.z);
                        avatarAnimator.SetFloat("direction", 0);
                    }
                    // Calculate how fast we should be moving
                    input = transform.forward * input.z + transform.right * input.x;
                    input = input * speed;

                    // Apply a force that attempts to reach our target velocity
                    Vector3 velocity = m_RigidBody.velocity;
                    // The change needed to reach the target is clamped per axis to
                    // ±maxVelocityChange (10) with no vertical part. VelocityChange applies it
                    // regardless of mass, so a needed change of 15 moves by 10 this step.
                    Vector3 velocityChange = (input - velocity);
                    velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
                    velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
                    velocityChange.y = 0;
                    m_RigidBody.AddForce(velocityChange, ForceMode.VelocityChange);


                    // Jump
                    if (canJump && hand.Inputs[EVRButtonId.k_EButton_Axis0].PressDown)
                    {
                        // The jump replaces vertical velocity with the speed that reaches
                        // jumpHeight, keeping the horizontal velocity read before this step's
                        // force.
                        m_RigidBody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
                    }
                }

                // We apply gravity manually for more tuning control
                m_RigidBody.AddForce(new Vector3(0, -gravity * m_RigidBody.mass, 0));

                // Cleared on every walking step; OnCollisionStay sets it again while the body
                // touches something.
                grounded = false;
            }
        }

        private void GroundCheck()
        {
            m_PreviouslyGrounded = m_IsGrounded;
            RaycastHit hitInfo;

            // The cast reaches a fixed 0.01 past the capsule bottom.
            if (Physics.SphereCast(transform.position, m_Capsule.radius, Vector3.down, out hitInfo,
                                   ((m_Capsule.height / 2f) - m_Capsule.radius) + 0.01f))
            {
                m_IsGrounded = true;
                m_GroundContactNormal = hitInfo.normal;
            }
            else
            {
                m_IsGrounded = false;
                m_GroundContactNormal = Vector3.up;
            }
            if (!m_PreviouslyGrounded && m_IsGrounded && m_Jumping)
            {
                m_Jumping = false;
            }
        }

        void OnCollisionStay()
        {
            grounded = true;
        }

        /// <summary>
        /// From v² = 2gh: jumpHeight 2 and gravity 10 give √40 ≈ 6.32 units per second.
        /// </summary>
        float CalculateJumpVerticalSpeed()
        {
            // From the jump height and gravity we deduce the upwards speed 
            // for the character to reach at the apex.
            return Mathf.Sqrt(2 * jumpHeight * gravity);
        }

        protected override Vector3 GetInput()
        {
            // Zero unless a player exists and the touchpad value exceeds 0.01. Then the input is
            // the hand's forward direction times that value: 0.5 with forward (0,0,1) gives
            // (0,0,0.5).
            Vector3 input = new Vector3(0, 0, 0);

            // Touchpad axis for move
            if (NewtonVR.VALNODEXPlayer.Instance != null && hand.Inputs[EVRButtonId.k_EButton_Axis1].SingleAxis > 0.01f)
            {
                input.x = hand.Inputs[EVRButtonId.k_EButton_Axis1].SingleAxis * hand.transform.forward.x;
                input.y = hand.Inputs[EVRButtonId.k_EButton_Axis1].SingleAxis * hand.transform.forward.y;
                input.z = hand.Inputs[EVRButtonId.k_EButton_Axis1].SingleAxis * hand.transform.forward.z;
            }

            

            return input;
        }

        public override void ApplyCameraRotations(Vector3 camRot)
        {
            

            ActorAvatar.localRotation = Quaternion.Euler(0, camRot.y, 0);
            dummyCamera.localRotation = Quaternion.AngleAxis(camRot.x, Vector3.right);
            

            // The avatar follows the headset's x and z but keeps its height. The capsule centre
            // shifts by the same offset, so the collider stays under the headset while the root
            // stays put.
            ActorAvatar.position = new Vector3(Camera.main.transform.position.x, ActorAvatar.position.y, Camera.main.transform.position.z);
            m_Capsule.center = new Vector3(Camera.main.transform.position.x - transform.position.x, m_Capsule.center.y, Camera.main.transform.position.z - transform.position.z);

            dummyCamera.position = Camera.main.transform.position;
            if (BoneCamera != null)
                dummyCamera.position = BoneCamera.position;
        }

        public override void SetActorPosition(Vector3 actorPos)
        {
            // Subtracting the capsule centre puts the collider, not the root, at actorPos: centre
            // (0.3,1,-0.2) and target (5,0,5) give a root at (4.7,-1,5.2).
            transform.position = actorPos - m_Capsule.center;
        }

        public override Vector3 GetCameraAnchorPos()
        {
            // BoneCamera must be set; a null bone throws here.
            return BoneCamera.position;
        }

        private void OnAnimatorIK()
        {
            avatarAnimator.SetLookAtPosition(dummyCamera.localPosition + dummyLookAt.position);
            avatarAnimator.SetLookAtWeight(1f);
        }
    }
}
