/*
 * Third-person actor controller that moves by translating the transform rather than by physics
 * forces. Update reads the axes whenever CanMove is set, and only the owner moves.
 * ApplyCameraRotations turns the actor by the supplied yaw and aims the dummy camera along the
 * first UI input selector's ray.
 */
using UnityEngine;


namespace PrideRel
{
    public class VALNODEXActorController3P : VALNODEXActorController
    {
        public struct State
        {
            public Vector3 position;
            public Vector3 velocity;
        }

        /// <summary>
        /// Mirror of the transform's local position and of a velocity that Move clamps and decays
        /// each frame.
        /// </summary>
        private State _state;
        private float _speed;
        private float _direction;
        private float _elevation;
        private float _headYaw;

        [SerializeField]
        private float movingSpeed = 4f;

        [SerializeField]
        private float maxVelocity = 32f;

        [SerializeField]
        private Vector3 drag = new Vector3(1f, 0f, 1f);


        protected override void ChooseAvatarModeleBase()
        {
        }

        void Awake()
        {
            _state = new State();
            _state.position = transform.localPosition;
        }

        void Start()
        {
            photonView = PhotonView.Get(this);

        }


        protected override void Init()
        {
        }

        public override void ApplyCameraRotations(Vector3 camRot)
        {
            _headYaw = -camRot.y;

            // Rotate is relative, so each call adds -camRot.y degrees; camRot.y acts as a turn per
            // call, not an absolute heading.
            transform.Rotate(Vector3.up, -camRot.y);

            dummyCamera.position = Camera.main.transform.position;

            // Récuperation du rayon d'intersection utilisateur UI
            if (VALNODEXCanvasInputModule.Instance.InputSelectors.Count > 0)
            {
                // The camera looks from its own position along the selector ray. With no selector
                // it keeps its previous orientation.
                dummyCamera.LookAt(dummyCamera.position + VALNODEXCanvasInputModule.Instance.InputSelectors[0].GetSelectorRay().direction);
            }

        }

        public override void SetActorPosition(Vector3 actorPos)
        {
            transform.position = actorPos;
        }

        public override Vector3 GetCameraAnchorPos()
        {
            return Vector3.zero;
        }

        protected override Vector3 GetInput()
        {
            Vector3 input = new Vector3(0, 0, 0);
            input.x = Input.GetAxis("Horizontal");
            input.y = Input.GetAxis("Elevation");
            input.z = Input.GetAxis("Vertical");

            _direction = input.x;
            _elevation = input.y;
            _speed = input.z;
            

            return input;
        }

        void Update()
        {
            if (CanMove)
            {
                GetInput();
            
                if(photonView.isMine)
                    Move(_speed, _direction, _elevation, _headYaw);
            }
        }

        private State Move(float moveFront, float moveSide, float moveUp, float yaw)
        {

            Vector3 dir = Vector3.zero;
            dir.z = moveFront;
            dir.x = moveSide;
            dir.y = moveUp;

            // Translate works in local space, so movement follows the actor's facing; full input
            // moves movingSpeed (4) units per second.
            transform.Translate(dir * movingSpeed * Time.deltaTime);

            _state.position = transform.localPosition;
            // Vertical velocity is zeroed, then the rest is clamped to maxVelocity (32) and
            // decayed per axis.
            _state.velocity.y = 0f;
            _state.velocity = Vector3.ClampMagnitude(_state.velocity, maxVelocity);
            _state.velocity.x = ApplyDrag(_state.velocity.x, drag.x);
            _state.velocity.y = ApplyDrag(_state.velocity.y, drag.y);
            _state.velocity.z = ApplyDrag(_state.velocity.z, drag.z);
            transform.Translate(_state.velocity * Time.deltaTime);
            _state.position = transform.localPosition;

            return _state;
        }

        /// <summary>
        /// Moves a value toward zero by drag × deltaTime without crossing it. With drag 1 and a
        /// 0.02 s frame, 2 becomes 1.98, and 0.01 becomes 0 rather than -0.01.
        /// </summary>
        private float ApplyDrag(float value, float drag)
        {
            if (value < 0f)
            {
                return Mathf.Min(value + drag * Time.deltaTime, 0f);
            }
            if (value > 0f)
            {
                return Mathf.Max(value - drag * Time.deltaTime, 0f);
            }
            return value;
        }

    }
    
}
