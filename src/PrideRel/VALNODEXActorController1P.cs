/*
 * First-person actor controller driven by Rigidbody physics. Init shows the avatar model named in
 * VALNODEXConfigManager and marks the animator's speed and direction floats for Photon sync.
 * Update latches the jump button. FixedUpdate runs only on the owning client while CanMove is set.
 * In fly mode it sets velocity along the camera axes; otherwise it runs a ground check and pushes
 * impulses toward the MovementSettings target speed, then handles jumps, drag, sleeping and
 * sticking to slopes. ApplyCameraRotations turns the avatar and the dummy camera from the supplied
 * angles and places the camera at the head bone.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PrideRel
{
    /// <summary>
    /// Joueur
    /// </summary>
    [RequireComponent(typeof(CapsuleCollider))]
    public class VALNODEXActorController1P : VALNODEXActorController
    {
        private CapsuleCollider m_Capsule;
        private float m_YRotation;
        /// <summary>
        /// Normal of the surface under the capsule, or Vector3.up when airborne; walking moves are
        /// projected onto it.
        /// </summary>
        private Vector3 m_GroundContactNormal;
        /// <summary>
        /// m_Jump holds the button press until the next walking physics step. m_Jumping stays true
        /// from a jump until the ground check sees a landing.
        /// </summary>
        private bool m_Jump, m_PreviouslyGrounded, m_Jumping, m_IsGrounded;

        public Vector3 Velocity
        {
            get { return m_RigidBody.velocity; }
        }

        public bool Grounded
        {
            get { return m_IsGrounded; }
        }

        public bool Jumping
        {
            get { return m_Jumping; }
        }

        public bool Running
        {
            get { return movementSettings.Running; }
        }

        public MovementSettings movementSettings = new MovementSettings();
        public AdvancedSettings advancedSettings = new AdvancedSettings();

        /// <summary>
        /// Définit ou la camera est rattaché.
        /// </summary>
        public Transform BoneCamera;

        protected override void Init()
        {
            m_Capsule = GetComponent<CapsuleCollider>();
            photonView = PhotonView.Get(this);
            ChooseAvatarModeleBase();
            // Discrete sync sends the speed and direction floats set in FixedUpdate to the remote
            // copies.
            GetComponent<PhotonAnimatorView>().SetParameterSynchronized("direction", PhotonAnimatorView.ParameterType.Float, PhotonAnimatorView.SynchronizeType.Discrete);
            GetComponent<PhotonAnimatorView>().SetParameterSynchronized("speed", PhotonAnimatorView.ParameterType.Float, PhotonAnimatorView.SynchronizeType.Discrete);
        }

        protected override void ChooseAvatarModeleBase()
        {

            // transform.Find returns null for a missing child and .gameObject would then throw, so
            // all three models must exist under the actor.
            GameObject modelAvatarBase = transform.Find("ModelAvatarBase").gameObject;
            GameObject astronautBase = transform.Find("AstronautBase").gameObject;
            GameObject mercenarySoldierAvatar = transform.Find("MercenarySoldier").gameObject;

            // The root Animator takes over the chosen model's controller and avatar. The model's
            // own Animator is disabled so only the root one animates it.
            avatarAnimator = gameObject.GetComponent<Animator>();

            // Any name other than the first two falls through to MercenarySoldier.
            switch (VALNODEXConfigManager.Instance.actorAvatarModele)
            {
                case "ModelAvatarBase":
                    modelAvatarBase.SetActive(true);
                    astronautBase.SetActive(false);
                    mercenarySoldierAvatar.SetActive(false);
                    BoneCamera = transform.Find("ModelAvatarBase/baseAvatar/ORG-hips/ORG-spine/ORG-ribs/ORG-neck/ORG-head/ORG-camera");
                    avatarAnimator.runtimeAnimatorController = modelAvatarBase.GetComponent<Animator>().runtimeAnimatorController;
                    avatarAnimator.avatar = modelAvatarBase.GetComponent<Animator>().avatar;
                    modelAvatarBase.GetComponent<Animator>().enabled = false;
                    break;

                case "AstronautBase":
                    modelAvatarBase.SetActive(false);
                    astronautBase.SetActive(true);
                    mercenarySoldierAvatar.SetActive(false);
                    BoneCamera = transform.Find("AstronautBase/AstronautAvatar/ORG-hips/ORG-spine/ORG-ribs/ORG-neck/ORG-head/ORG-camera");
                    avatarAnimator.runtimeAnimatorController = astronautBase.GetComponent<Animator>().runtimeAnimatorController;
                    avatarAnimator.avatar = astronautBase.GetComponent<Animator>().avatar;
                    astronautBase.GetComponent<Animator>().enabled = false;
                    break;

                case "MercenarySoldier":
                default:
                    modelAvatarBase.SetActive(false);
                    astronautBase.SetActive(false);
                    mercenarySoldierAvatar.SetActive(true);
                    // Unlike the other cases, this bone path is resolved from ActorAvatar rather
                    // than from the root.
                    BoneCamera = ActorAvatar.Find("MercenarySoldier/CBH Dummy_Model/CBH Pelvis/CBH Spine/CBH Spine1/CBH Spine2/CBH Neck/CBH Head/CBH Camera");
                    avatarAnimator.runtimeAnimatorController = mercenarySoldierAvatar.GetComponent<Animator>().runtimeAnimatorController;
                    avatarAnimator.avatar = mercenarySoldierAvatar.GetComponent<Animator>().avatar;
                    mercenarySoldierAvatar.GetComponent<Animator>().enabled = false;
                    break;

            }

            
        }

        private void Update()
        {
            // The flag set here is cleared only at the end of the next walking physics step, so a
            // press between two physics steps is not lost.
            if (Input.GetButtonDown("GamepadX") && !m_Jump)
            {
                m_Jump = true;
            }
        }

        private void FixedUpdate()
        {
            // Only the owning client drives physics here; other copies skip the whole step.
            if (CanMove && photonView.isMine)
            {

                if (FlyMode)
                {
                    // always move along the camera forward as it is the direction that it being aimed at
                    Vector3 input = GetInput();


                    // Velocity is set straight from input: (0,0,1) gives 3 units per second along
                    // the camera's forward. With no input only drag 5 is set, so the body coasts
                    // to a stop.
                    if (Mathf.Abs(input.x) > float.Epsilon || Mathf.Abs(input.y) > float.Epsilon || Mathf.Abs(input.z) > float.Epsilon)
                    {
                        // always move along the camera forward as it is the direction that it being aimed at
                        Vector3 desiredMove = dummyCamera.transform.right * input.x + dummyCamera.transform.up * input.y + dummyCamera.transform.forward * input.z;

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

                    // The ground check runs first so the grounded state and contact normal belong
                    // to this step.
                    GroundCheck();
                    Vector3 input = GetInput();
                    if (photonView.isMine)
                    {
                        avatarAnimator.SetFloat("speed", input.z);
                        avatarAnimator.SetFloat("direction", input.x);
                    }

                    // Input moves the body only on the ground, or in the air when airControl is
                    // set.
                    if ((Mathf.Abs(input.x) > float.Epsilon || Mathf.Abs(input.z) > float.Epsilon) && (advancedSettings.airControl || m_IsGrounded))
                    {
                        // always move along the camera forward as it is the direction that it being aimed at
                        Vector3 desiredMove = dummyCamera.transform.forward * input.z + dummyCamera.transform.right * input.x;
                        // Projecting onto the ground normal keeps the push along a slope rather
                        // than into it.
                        desiredMove = Vector3.ProjectOnPlane(desiredMove, m_GroundContactNormal);

                        float adjSpeed = movementSettings.CurrentTargetSpeed;

                        // In the air the push drops to a tenth: a target of 8 becomes 0.8.
                        if (advancedSettings.airControl && !m_IsGrounded)
                            adjSpeed /= 10;

                        desiredMove.x = desiredMove.x * adjSpeed;
                        desiredMove.z = desiredMove.z * adjSpeed;
                        // The vertical part is dropped, so the impulse acts only in x and z.
                        desiredMove.y = 0;

                        // Impulses are added only while speed is below the target speed: below 8
                        // walking forward, or 16 when also running. This caps speed without
                        // clamping velocity.
                        if (m_RigidBody.velocity.sqrMagnitude < (movementSettings.CurrentTargetSpeed * movementSettings.CurrentTargetSpeed))
                        {
                            m_RigidBody.AddForce(desiredMove, ForceMode.Impulse);
                        }

                    }

                    if (m_IsGrounded)
                    {
                        // Drag 5 on the ground stops the body when no impulse pushes it. Drag is 0
                        // for the jump step and in the air, so jumps and falls are not damped.
                        m_RigidBody.drag = 5f;

                        if (m_Jump)
                        {
                            m_RigidBody.drag = 0f;
                            // Vertical velocity is zeroed first, so every jump gets the same
                            // upward impulse of JumpForce (30), whatever the body was doing.
                            m_RigidBody.velocity = new Vector3(m_RigidBody.velocity.x, 0f, m_RigidBody.velocity.z);
                            m_RigidBody.AddForce(new Vector3(0f, movementSettings.JumpForce, 0f), ForceMode.Impulse);
                            m_Jumping = true;
                        }

                        // A grounded, idle body moving under 1 unit per second is put to sleep so
                        // it does not creep on slopes.
                        if (!m_Jumping && Mathf.Abs(input.x) < float.Epsilon && Mathf.Abs(input.z) < float.Epsilon && m_RigidBody.velocity.magnitude < 1f)
                        {
                            m_RigidBody.Sleep();
                        }
                    }
                    else
                    {
                        m_RigidBody.drag = 0f;
                        // Just left the ground without jumping, e.g. over an edge or crest: pull
                        // the velocity onto the surface below.
                        if (m_PreviouslyGrounded && !m_Jumping)
                        {
                            StickToGroundHelper();
                        }
                    }
                    // Cleared after every walking step, used or not, so a press made in the air
                    // does not trigger a jump on landing.
                    m_Jump = false;
                }
            }
        }
        

        /// <summary>
        /// Reads the curve at the angle between contact normal and up: 0° gives 1, 45° gives 0.5,
        /// 90° gives 0.
        /// </summary>
        private float SlopeMultiplier()
        {
            float angle = Vector3.Angle(m_GroundContactNormal, Vector3.up);
            return movementSettings.SlopeCurveModifier.Evaluate(angle);
        }


        private void StickToGroundHelper()
        {
            RaycastHit hitInfo;
            // Casts a sphere of the capsule's radius down from the transform, reaching
            // stickToGroundHelperDistance (0.5) past the capsule bottom.
            if (Physics.SphereCast(transform.position, m_Capsule.radius, Vector3.down, out hitInfo,
                                   ((m_Capsule.height / 2f) - m_Capsule.radius) +
                                   advancedSettings.stickToGroundHelperDistance))
            {
                // Surfaces of 85° or steeper are left alone. On gentler ones the velocity is
                // flattened onto the surface so the body follows it down instead of launching off.
                if (Mathf.Abs(Vector3.Angle(hitInfo.normal, Vector3.up)) < 85f)
                {
                    m_RigidBody.velocity = Vector3.ProjectOnPlane(m_RigidBody.velocity, hitInfo.normal);
                }
            }
        }

        /// <summary>
        /// Besides returning the three axes (each -1..1), this updates CurrentTargetSpeed, so it
        /// must run before that speed is read in the same step.
        /// </summary>
        protected override Vector3 GetInput()
        {
            Vector3 input = new Vector3(0, 0, 0);
            input.x = Input.GetAxis("Horizontal");
            input.y = Input.GetAxis("Elevation");
            input.z = Input.GetAxis("Vertical");

            // pass all parameters to the character control script
            movementSettings.UpdateDesiredTargetSpeed(input);
            return input;
        }

        public override void ApplyCameraRotations(Vector3 camRot)
        {
            // In fly mode the avatar takes pitch, yaw and roll and the dummy camera follows it
            // unrotated. Walking keeps the avatar upright with yaw only and puts the pitch on the
            // camera.
            if (FlyMode)
            {
                ActorAvatar.localRotation = Quaternion.Euler(camRot.x, camRot.y, camRot.z);
                dummyCamera.localRotation = Quaternion.identity;
            }
            else
            {
                ActorAvatar.localRotation = Quaternion.Euler(0, camRot.y, 0);
                dummyCamera.localRotation = Quaternion.AngleAxis(camRot.x, Vector3.right);
            }

            // The main camera's position is used when no head bone was found.
            dummyCamera.position = Camera.main.transform.position;
            if (BoneCamera != null)
                dummyCamera.position = BoneCamera.position;
        }

        public override void SetActorPosition(Vector3 actorPos)
        {
            transform.position = actorPos;
        }

        /// <summary>
        /// BoneCamera must be set; a null bone throws here.
        /// </summary>
        public override Vector3 GetCameraAnchorPos()
        {
            return BoneCamera.position;
        }

        /// <summary>
        /// The sphere cast reaches groundCheckDistance (0.01) past the capsule bottom. With height
        /// 2 and radius 0.5 the cast length is 0.51, so the sphere's bottom reaches 1.01 below the
        /// transform, assuming the capsule is centred on it.
        /// </summary>
        private void GroundCheck()
        {
            m_PreviouslyGrounded = m_IsGrounded;
            RaycastHit hitInfo;
            if (Physics.SphereCast(transform.position, m_Capsule.radius, Vector3.down, out hitInfo,
                                   ((m_Capsule.height / 2f) - m_Capsule.radius) + advancedSettings.groundCheckDistance))
            {
                m_IsGrounded = true;
                m_GroundContactNormal = hitInfo.normal;
            }
            else
            {
                m_IsGrounded = false;
                m_GroundContactNormal = Vector3.up;
            }
            // A jump ends only on the step where the body goes from airborne to grounded.
            if (!m_PreviouslyGrounded && m_IsGrounded && m_Jumping)
            {
                m_Jumping = false;
            }
        }

        /// <summary>
        /// The head looks at dummyLookAt offset by the dummy camera's local position, at full
        /// weight.
        /// </summary>
        private void OnAnimatorIK()
        {
            avatarAnimator.SetLookAtPosition(dummyCamera.localPosition + dummyLookAt.position);
            avatarAnimator.SetLookAtWeight(1f);
        }

        /// <summary>
        /// Speeds per direction and the run key; UpdateDesiredTargetSpeed turns each step's input
        /// into CurrentTargetSpeed.
        /// </summary>
        [Serializable]
        public class MovementSettings
        {
            public float ForwardSpeed = 8.0f;   // Speed when walking forward
            public float BackwardSpeed = 4.0f;  // Speed when walking backwards
            public float StrafeSpeed = 4.0f;    // Speed when walking sideways
            public float RunMultiplier = 2.0f;   // Speed when sprinting
            public KeyCode RunKey = KeyCode.LeftShift;
            public float JumpForce = 30f;
            public AnimationCurve SlopeCurveModifier = new AnimationCurve(new Keyframe(-90.0f, 1.0f), new Keyframe(0.0f, 1.0f), new Keyframe(90.0f, 0.0f));

            [HideInInspector]
            public float CurrentTargetSpeed = 8f;

            private bool m_Running;

            public void UpdateDesiredTargetSpeed(Vector3 input)
            {
                // With all three axes at zero, the previous target speed and running flag are
                // kept.
                if (input == Vector3.zero) return;
                // Later checks overwrite earlier ones: (1,0,1) first gets strafe 4, then forward
                // 8, while (1,0,-1) ends at backward 4.
                if (input.x > 0 || input.x < 0)
                {
                    //strafe
                    CurrentTargetSpeed = StrafeSpeed;
                }
                if (input.z < 0)
                {
                    //backwards
                    CurrentTargetSpeed = BackwardSpeed;
                }
                if (input.z > 0)
                {
                    //forwards
                    //handled last as if strafing and moving forward at the same time forwards speed should take precedence
                    CurrentTargetSpeed = ForwardSpeed;
                }

                // Running multiplies the direction speed: forward 8 × 2 = 16.
                if (Input.GetKey(RunKey))
                {
                    CurrentTargetSpeed *= RunMultiplier;
                    m_Running = true;
                }
                else
                {
                    m_Running = false;
                }
            }

            public bool Running
            {
                get { return m_Running; }
            }
        }


        [Serializable]
        public class AdvancedSettings
        {
            public bool airControl; // can the user control the direction that is being moved in the air
            public float groundCheckDistance = 0.01f; // distance for checking if the controller is grounded (0.01f seems to work best for this)
            public float stickToGroundHelperDistance = 0.5f; // stops the character
            public float slowDownRate = 20f; // rate at which the controller comes to a stop when there is no input

            
        }
    }
}
