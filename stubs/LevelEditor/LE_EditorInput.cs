// Stand-in for the level editor's input part (LE_LevelEditor.LEInput): the editor object that
// creates the project's input devices, updates them each frame and, as their LE_IInputHandler,
// moves the editor camera and cursor and selects what a click of the cursor, seen from the camera the user sees,
// hits: an object with an LE_Object, or nothing (LE_EventInterface.OnObjectSelectedInScene); a click while one of
// the project's input module's selectors is on a canvas is the panel's, not the scene's. A desktop viewer's cursor is
// the editor's mouse device (LE_InputDeviceMouse), a headset's the project's look device.
using LE_LevelEditor.Core;
using LE_LevelEditor.Events;
using PrideRel;
using UnityEngine;

namespace LE_LevelEditor.LEInput
{
    public class LE_EditorInput : MonoBehaviour, LE_IInputHandler
    {
        // The camera the editor moves, set in the scene.
        public Camera EditorCamera;

        private LE_InputDeviceBase[] m_devices = new LE_InputDeviceBase[0];

        // The cursor in screen coordinates, and whether its action (a click) is held.
        public Vector3 CursorPosition { get; private set; }
        public bool IsCursorAction { get; private set; }

        // A desktop viewer's cursor is the mouse; a headset's is its look.
        private void Start()
        {
            ViewerType viewer = VALNODEXConfigManager.Instance.viewerType;
            LE_InputDeviceBase cursor = viewer == ViewerType.DesktopClassic || viewer == ViewerType.DesktopAR ? new LE_InputDeviceMouse(this) : (LE_InputDeviceBase)new LE_InputDeviceLook(this);
            m_devices = new LE_InputDeviceBase[] { new LE_InputDeviceKeyboard(this), cursor };
        }

        private void Update()
        {
            foreach (LE_InputDeviceBase device in m_devices)
            {
                device.Update();
            }
        }

        private void OnDestroy()
        {
            foreach (LE_InputDeviceBase device in m_devices)
            {
                device.Destroy();
            }
        }

        public void SetCursorPosition(Vector3 p_cursorScreenCoords)
        {
            CursorPosition = p_cursorScreenCoords;
        }

        // The action starting is a click through the cursor, as seen from the main camera, unless it is on a panel.
        public void SetIsCursorAction(bool p_isCursorAction)
        {
            VALNODEXCanvasInputModule module = VALNODEXCanvasInputModule.Instance;
            if (p_isCursorAction && !IsCursorAction && (module == null || !module.InputSelectors.Exists(s => s.OnCanvas)))
            {
                RaycastHit hit;
                LE_Object clicked = null;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(CursorPosition), out hit))
                {
                    clicked = hit.collider.GetComponentInParent<LE_Object>();
                }
                LE_EventInterface.SelectObjectInScene(this, clicked != null ? clicked.gameObject : null);
            }
            IsCursorAction = p_isCursorAction;
        }

        // The move between the two points is a velocity along the camera's own axes, per second.
        public void MoveCamera(Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords)
        {
            EditorCamera.transform.Translate((p_toScreenCoords - p_fromScreenCoords) * Time.deltaTime);
        }
    }

    // The editor's mouse: the cursor is the mouse position, its action the selection button held.
    public class LE_InputDeviceMouse : LE_InputDeviceBase
    {
        public LE_InputDeviceMouse(LE_IInputHandler p_inputHandler)
            : base(p_inputHandler)
        {
        }

        public override void Update()
        {
            m_inputHandler.SetCursorPosition(Input.mousePosition);
            m_inputHandler.SetIsCursorAction(Input.GetButton("Selection2L"));
        }

        public override void Destroy()
        {
        }
    }
}
