/*
 * Drives Unity UI events from several world-space selectors instead of a mouse, acting as the
 * single input module of the EventSystem. Selectors are registered into a list whose positions
 * become their pointer ids. Each Process pass walks that list: it moves one shared controller
 * camera to the selector's pose, lets the selector read its buttons, raycasts from its screen
 * position, sends enter/exit events, places the cursor, and finally handles presses and drags.
 * Start must run before anything reads Instance or ControllerCamera. The canvases it finds get
 * that camera as their worldCamera, except in mobile AR.
 */
namespace PrideRel
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class VALNODEXCanvasInputModule : BaseInputModule {

        /// <summary>
        /// Set by Start; the IsAnySelector checks go through this instance, so they need Start to
        /// have run.
        /// </summary>
        private static VALNODEXCanvasInputModule _instance;

        public static VALNODEXCanvasInputModule Instance { get { return _instance; } }

        /// <summary>
        /// A selector's index in this list is its pointer id and the index that
        /// GetLookPointerEventData and SetSelectorCursorState take.
        /// </summary>
        private List<VALNODEXSelectorBase> _inputSelectors = new List<VALNODEXSelectorBase>();

        public List<VALNODEXSelectorBase> InputSelectors { get { return _inputSelectors; } }

        private Camera _controllerCamera;

        public Camera ControllerCamera { get { return _controllerCamera; } }

        /// <summary>
        /// Guards Start so the camera and canvas setup happen once per module.
        /// </summary>
        private bool Initialized = false;

        protected override void Start()
        {
            base.Start();

            if (!Initialized)
            {
                // There can only be one input module present at any time, so we keep it as a static instance

                _instance = this;

                // Dummy camera
                _controllerCamera = new GameObject("Controller UI Camera").AddComponent<Camera>();
                _controllerCamera.clearFlags = CameraClearFlags.SolidColor;
                // A culling mask of 0 draws no layers; the camera serves only as a pose and
                // projection for UI raycasts.
                _controllerCamera.cullingMask = 0;
                _controllerCamera.transform.SetParent(gameObject.transform);

                // Only canvases that exist when Start runs are assigned a camera here.
                Canvas[] canvas = FindObjectsOfType<Canvas>();

                foreach (Canvas c in canvas)
                {
                    if (VALNODEXConfigManager.Instance.viewerType != ViewerType.MobileAR)
                        c.worldCamera = ControllerCamera;
                    else
                        c.worldCamera = Camera.main;
                }

                Initialized = true;
            }
        }

        // Register the selector in our selectors list
        public void RegisterSelector(VALNODEXSelectorBase newSelector)
        {
            // Init receives the current count, so the first selector registered gets 0 and the
            // next gets 1. Init uses it as the pointer id and builds the cursor under
            // SelectorGameObject, which must be set beforehand.
            newSelector.Init(_inputSelectors.Count);
            _inputSelectors.Add(newSelector);
        }

        // check if any selector has the button pressed
        public bool IsAnySelectorButtonSel1LeftDown()
        {
            // Every selector is polled without stopping early; the result is true if at least one
            // reports the state and false when none is registered. The other five checks below
            // follow the same pattern.
            bool result = false;
            for (int i = 0; i < Instance.InputSelectors.Count; i++)
            {
                if (Instance.InputSelectors[i].ButtonSel1LeftDown())
                {
                    result = true;
                }
            }
            return result;
        }

        // check if any selector has the button released
        public bool IsAnySelectorButtonSel1LeftUp()
        {
            bool result = false;
            for (int i = 0; i < Instance.InputSelectors.Count; i++)
            {
                if (Instance.InputSelectors[i].ButtonSel1LeftUp())
                {
                    result = true;
                }
            }
            return result;
        }

        // check if any selector the button is pressed
        public bool IsAnySelectorButtonSel1LeftPressed()
        {
            bool result = false;
            for (int i = 0; i < Instance.InputSelectors.Count; i++)
            {
                if (Instance.InputSelectors[i].ButtonSel1LeftPressed())
                {
                    result = true;
                }
            }
            return result;
        }

        // check if any selector has the button pressed
        public bool IsAnySelectorButtonSel2LeftDown()
        {
            bool result = false;
            for (int i = 0; i < Instance.InputSelectors.Count; i++)
            {
                if (Instance.InputSelectors[i].ButtonSel2LeftDown())
                {
                    result = true;
                }
            }
            return result;
        }

        // check if any selector has the button released
        public bool IsAnySelectorButtonSel2LeftUp()
        {
            bool result = false;
            for (int i = 0; i < Instance.InputSelectors.Count; i++)
            {
                if (Instance.InputSelectors[i].ButtonSel2LeftUp())
                {
                    result = true;
                }
            }
            return result;
        }

        // check if any selector the button is pressed
        public bool IsAnySelectorButtonSel2LeftPressed()
        {
            bool result = false;
            for (int i = 0; i < Instance.InputSelectors.Count; i++)
            {
                if (Instance.InputSelectors[i].ButtonSel2LeftPressed())
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the selector's PointEvents with a fresh raycast at its screen position; returns
        /// false only when index is past the end of the list.
        /// </summary>
        private bool GetLookPointerEventData(int index)
        {
            // Reset the old PointEventData
            if (index < _inputSelectors.Count)
            {
                _inputSelectors[index].PointEvents.Reset();
            }
            else
            {
                return false;
            }

            // This section prepares a PointerEventData which is an IPointerEventData.
            _inputSelectors[index].PointEvents.delta = Vector2.zero;
            _inputSelectors[index].PointEvents.position = _inputSelectors[index].GetSelectorScreenPosition();
            _inputSelectors[index].PointEvents.scrollDelta = Vector2.zero;
            // Raycasts through every raycaster in the event system; for canvases tied to the
            // controller camera this relies on UpdateCameraPosition having just run for the same
            // selector.
            eventSystem.RaycastAll(_inputSelectors[index].PointEvents, m_RaycastResultCache);
            // find the first raycast
            _inputSelectors[index].PointEvents.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);

            // CurrentLook and OnCanvas change here only on a hit; on a miss OnCanvas keeps the
            // false set at the start of Process.
            if (_inputSelectors[index].PointEvents.pointerCurrentRaycast.gameObject != null)
            {
                _inputSelectors[index].CurrentLook = _inputSelectors[index].PointEvents.pointerCurrentRaycast.gameObject;
                _inputSelectors[index].OnCanvas = true;
            }

            // The shared cache is emptied so the next selector's raycast starts with no results.
            m_RaycastResultCache.Clear();
            return true;
        }

        //Called when we want to set our cursor to different state
        public void SetSelectorCursorState(int index, CursorState state)
        {
            if (index < _inputSelectors.Count)
            {
                _inputSelectors[index].SetCursorState(state);
            }
            else
            {
                // An index past the end only logs; no cursor is changed.
                Debug.LogError("Try to set cursor on a wrong index selector");
            }
        }

        // To clear the selection
        public void ClearSelection()
        {
            if (eventSystem.currentSelectedGameObject)
            {
                eventSystem.SetSelectedGameObject(null);
            }
        }

        // To select another object
        public void Select(GameObject go)
        {
            ClearSelection();

            // GetEventHandler searches go and its parents for an ISelectHandler; if none exists,
            // the selection stays cleared.
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(go))
            {
                eventSystem.SetSelectedGameObject(go);
            }
        }

        private bool SendUpdateEventToSelectedObject()
        {
            if (eventSystem.currentSelectedGameObject == null)
                return false;

            var data = GetBaseEventData();
            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
            // Returns whether a handler marked the event used; Process calls this once per pass,
            // before the selector loop.
            return data.used;
        }

        // Basic worls interaction
        public override void Process()
        {
            SendUpdateEventToSelectedObject();
            for (int i = 0; i < _inputSelectors.Count; i++)
            {
                // Both flags are reset every pass: OnCanvas is set again by a raycast hit, and
                // CanvasUsed by CheckButton when a press lands on a handler.
                _inputSelectors[i].OnCanvas = false;
                _inputSelectors[i].CanvasUsed = false;

                bool selectorActive = _inputSelectors[i].CheckActiveInHierarchy();

                // If that selector is not active, we skip it
                if (!selectorActive) continue;

                // Before testing our selector, we update the controller camera position and rotation
                if (VALNODEXConfigManager.Instance.viewerType == ViewerType.MobileAR)
                {
                    // In mobile AR the controller camera copies the main camera's field of view so
                    // their projections match.
                    _controllerCamera.fieldOfView = Camera.main.fieldOfView;
                }
                // The single controller camera is moved to this selector's pose; with two
                // selectors it is placed at selector 0, used for its raycast, then moved to
                // selector 1.
                _inputSelectors[i].UpdateCameraPosition(ref _controllerCamera);

                // Reads the buttons and sets the screen position and ray before the raycast below
                // uses them.
                _inputSelectors[i].UpdateState();

                // We build a pointerEventData to test our raycast
                bool getLookEventPointer = GetLookPointerEventData(i);
                if (!getLookEventPointer) continue;

                // Unlike GetLookPointerEventData, this also writes null on a miss, so a miss
                // clears the object from the last frame.
                _inputSelectors[i].CurrentLook = _inputSelectors[i].PointEvents.pointerCurrentRaycast.gameObject;

                // send enter/exit events.
                HandlePointerExitAndEnter(_inputSelectors[i].PointEvents, _inputSelectors[i].CurrentLook);

                // The enter/exit handling above has set pointerEnter, which UpdateCursor uses to
                // place the cursor on the hit rect.
                _inputSelectors[i].UpdateCursor();

                // Buttons are handled last, once CurrentLook and the raycast are current for this
                // frame.
                _inputSelectors[i].CheckButton();
            }
        }
    }
}
