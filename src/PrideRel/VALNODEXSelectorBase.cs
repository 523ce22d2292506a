namespace PrideRel
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// Per-pointer state: button edges written by subclasses in UpdateState, plus the cursor and
    /// the press and drag targets used by CheckButton.
    /// </summary>
    public abstract class VALNODEXSelectorBase
    {
        public bool OnCanvas = false;
        public bool CanvasUsed = false;

        /// <summary>
        /// Must be set before Init, which only creates the cursor Image when this is true.
        /// </summary>
        public bool UseCursorSprite = true;              //blank will use software rendered cursor, not required to have one            

        private Image               CursorImage;                //this is our cursor UI image, should be on a world space canvas with an event camera
        private Sprite[]            CursorSprites;              //The sprites to use for our cursors
        public float                NormalCursorScale = .5f;    //This is the scale of our cursor when colliding with something                       
        public Material             CursorMaterial;             //this is an optional material to use that would make our cursor render over everything                
        public RectTransform        CursorRecTrans;             //this is the rect transform of our cursor
        
        public GameObject CurrentLook;                 //This is used to hold the game object that we are currently looking at        
        private GameObject CurrentPressed;                 // Track objects pressed down from this selector
        private GameObject CurrentDragging;                // Track objects being dragged from this selector
        
        private Vector3 lookDirectionOld;
        private Vector3 lookDirection;

        public PointerEventData PointEvents;//This is a pointer event that represents the object associated to that selector

        /// <summary>
        /// Must be assigned before Init, which names and parents the cursor under it.
        /// </summary>
        public GameObject SelectorGameObject;               //This is a reference to the gameObject the selectorBase is associated to
        protected Vector3 m_SelectorScreenPosition = new Vector3();    //Vector3 holding the position of the selector on screen for raycast          
        protected Ray m_SelectorRay = new Ray();                       //Ray holding the ray of the selector for world visualisation

        public bool ButtonSel1LeftDownState = false;
        public bool ButtonSel1LeftPressedState = false;
        public bool ButtonSel1LeftUpState = false;

        public bool ButtonSel2LeftDownState = false;
        public bool ButtonSel2LeftPressedState = false;
        public bool ButtonSel2LeftUpState = false;

        public abstract bool IsActive();
        public abstract void UpdateState();

        // Getter for the left button state functions
        public bool ButtonSel1LeftDown() { return ButtonSel1LeftDownState; }
        public bool ButtonSel1LeftPressed() { return ButtonSel1LeftPressedState; }
        public bool ButtonSel1LeftUp() { return ButtonSel1LeftUpState; }

        // Getter for the right button state functions
        public bool ButtonSel2LeftDown() { return ButtonSel2LeftDownState; }
        public bool ButtonSel2LeftPressed() { return ButtonSel2LeftPressedState; }
        public bool ButtonSel2LeftUp() { return ButtonSel2LeftUpState; }
        public Vector3 GetSelectorScreenPosition() { return m_SelectorScreenPosition; }
        public Ray GetSelectorRay() { return m_SelectorRay; }

        /// <summary>
        /// Called by RegisterSelector; after this, PointEvents and CursorRecTrans are non-null.
        /// </summary>
        public void Init(int SelectorIndex)
        {
            //let's create a gameobject for our cursor form our parent gameobject (the selector).
            GameObject cursorGameObject = new GameObject("Cursor for " + SelectorGameObject.name);
            cursorGameObject.transform.parent = SelectorGameObject.transform;
            // LayerMask.NameToLayer returns -1 if the project has no "UI" layer.
            cursorGameObject.layer = LayerMask.NameToLayer("UI");

            //we add our canvas component and renderer
            //BIG NOTE HERE : a cursor should be by itself in an object in order to be worldspace. A canvas isn't made to be world space, only a cursor (that is, by definition, 1 unit wide and 1 unit high)
            Canvas cursorCanvas = cursorGameObject.AddComponent(typeof(Canvas)) as Canvas;
            cursorCanvas.gameObject.AddComponent(typeof(CanvasRenderer));
            CanvasScaler canvasScaler = cursorGameObject.AddComponent(typeof(CanvasScaler)) as CanvasScaler;
            // At 10 pixels per unit a 32-pixel sprite spans 3.2 units before the scale set in
            // UpdateCursor.
            canvasScaler.dynamicPixelsPerUnit = 10;
            canvasScaler.referencePixelsPerUnit = 10;
            //we add a raycast ignore ui component so the canvas cursor isn't detected by it.
            //Not really elegant, emavually will find some other way, or won't.
            //It's nesting the component in the prefab that would avoid it
            VALNODEXIgnoreUIRaycast ignoreUIRaycast = cursorGameObject.AddComponent(typeof(VALNODEXIgnoreUIRaycast)) as VALNODEXIgnoreUIRaycast;
            GraphicRaycaster graphicRaycaster = cursorGameObject.AddComponent(typeof(GraphicRaycaster)) as GraphicRaycaster;

            cursorCanvas.renderMode = RenderMode.WorldSpace;
            // A high sorting order keeps the cursor drawn above other world-space canvases.
            cursorCanvas.sortingOrder = 1000;

            // Sprite order must match the CursorState values, since SetCursorState indexes this
            // array with the enum cast to int.
            CursorSprites = new Sprite[3];

            CursorSprites[0] = Resources.Load<Sprite>("SpatialUI/Cursors/Sprite/CursorHand");
            CursorSprites[1] = Resources.Load<Sprite>("SpatialUI/Cursors/Sprite/CursorCross");
            CursorSprites[2] = Resources.Load<Sprite>("SpatialUI/Cursors/Sprite/CursorDragHorizontal");

            if (UseCursorSprite)
            {
                CursorImage = cursorGameObject.AddComponent(typeof(Image)) as Image;
                // The cursor starts as the cross sprite at index 1.
                CursorImage.sprite = CursorSprites[1];
                CursorImage.material = CursorMaterial;
                CursorImage.SetNativeSize();
            }

            CursorRecTrans = cursorGameObject.GetComponent<RectTransform>();
            PointEvents = new PointerEventData(EventSystem.current);
            PointEvents.pointerId = SelectorIndex;
        }

        // Updates distance and scale of cursor
        public void UpdateCursor()
        {
            if (PointEvents.pointerCurrentRaycast.gameObject != null)
            {
                CursorRecTrans.gameObject.SetActive(true);
                if (PointEvents.pointerEnter != null)
                {
                    RectTransform thisRect = PointEvents.pointerEnter.GetComponent<RectTransform>();
                    Vector3 cursorPosition;
                    // The cursor is only moved when the screen point projects onto the hovered
                    // rect's plane; otherwise it stays where it was.
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(thisRect, PointEvents.position, PointEvents.enterEventCamera, out cursorPosition))
                    {
                        CursorRecTrans.position = cursorPosition;
                        CursorRecTrans.rotation = thisRect.rotation;
                        // The default 0.5 gives a scale of 0.005, so a 3.2-unit sprite shows as
                        // 0.016 units.
                        CursorRecTrans.localScale = Vector3.one * (NormalCursorScale / 100f);
                    }
                }
            }
            else
            {
                CursorRecTrans.gameObject.SetActive(false);
            }

            if (lookDirectionOld != GetSelectorRay().direction)
            {
                lookDirection = GetSelectorRay().direction;
                // The delta is the change in world look direction, and the cast to Vector2 drops
                // its z part.
                PointEvents.delta = (lookDirection - lookDirectionOld);
                lookDirectionOld = lookDirection;
            }
            else
            {
                PointEvents.delta = Vector2.zero;
            }
        }

        //Change cursor state to hand/cross/something
        public void SetCursorState(CursorState state)
        {
            if (UseCursorSprite)
            {
                CursorImage.sprite = CursorSprites[(int)state];
            }
            else
            {
                // Without a cursor image the system cursor is swapped; the hotspot (16,16) is the
                // centre of a 32-pixel icon.
                Cursor.SetCursor(CursorSprites[(int)state].texture, new Vector2(16, 16), CursorMode.Auto);
            }
        }

        // Distance from Selector to Cursor for pin object
        public float GetSelectorCursorDistance()
        {
            return Vector3.Distance(SelectorGameObject.transform.position, CursorRecTrans.position);
        }

        // Enable/disable cursor
        public bool CheckActiveInHierarchy()
        {
            //first we test if this selector gameobject is active and isn't null
            if (SelectorGameObject != null)
            {
                //if it isn't enabled
                if (!SelectorGameObject.activeInHierarchy)
                {
                    //and our cursor object is active
                    if (CursorRecTrans.gameObject.activeInHierarchy)
                    {
                        //we set it to false
                        CursorRecTrans.gameObject.SetActive(false);
                    }

                    // A hidden selector also hides its cursor so it does not stay frozen in the
                    // world.
                    return false;
                }
                else
                    return true;
            }
            else
                return false;
        }

        // Update Dummy camera so cursors work on the spot
        // This is done because most VR Controllers have some cases where it stops reporting rotation
        public void UpdateCameraPosition(ref Camera ControllerCamera)
        {
            ControllerCamera.transform.position = SelectorGameObject.transform.position;

            ControllerCamera.transform.rotation = SelectorGameObject.transform.rotation;
            //Oculus workaround SDK 1.25
            ControllerCamera.transform.forward = SelectorGameObject.transform.forward;
        }

        public void CheckButton()
        {
            // On press: clear selection, send pointer down, fall back to click, select, then begin
            // drag.
            if (ButtonSel2LeftDown())
            {
                // First part : we reset the selection (can be seen as a "deselect")
                VALNODEXCanvasInputModule.Instance.ClearSelection();

                //The pointer press is done at the position of the current raycast
                PointEvents.pressPosition = PointEvents.position;
                // The press raycast is saved so handlers can compare the press point with the
                // later release point.
                PointEvents.pointerPressRaycast = PointEvents.pointerCurrentRaycast;
                PointEvents.pointerPress = null;

                CurrentLook = PointEvents.pointerCurrentRaycast.gameObject;

                //if we have found something on our raycast
                if (CurrentLook != null)
                {
                    CurrentPressed = CurrentLook;

                    // We look for any IPointerDownHandler in the heirachy starting from the clicked object
                    var newPressed = ExecuteEvents.ExecuteHierarchy(CurrentPressed, PointEvents, ExecuteEvents.pointerDownHandler);

                    // When nothing handles pointer down, the click handler search walks up the
                    // hierarchy and takes the first handler it finds as the pressed object.
                    if (newPressed == null)
                    {
                        // if not, we'll check in the hierarchy starting from the clicked object.
                        // it means that we'll search for the first pointer click handler in the hierarchy
                        // or root. Unlike unity ui we propagate so we can hit many pointer clicks
                        // allow them to filter out what happens, 3d world has the ability to do
                        // this with layers and actually different cameras but is a bit more complicated.
                        newPressed = ExecuteEvents.ExecuteHierarchy(CurrentPressed, PointEvents, ExecuteEvents.pointerClickHandler);

                        //if we actually found something
                        if (newPressed != null)
                        {
                            //set our current pressed to the new one
                            CurrentPressed = newPressed;
                        }
                    }
                    else
                    {
                        CurrentPressed = newPressed;
                        // Click fires at press time, not on release as with a mouse.
                        ExecuteEvents.Execute(newPressed, PointEvents, ExecuteEvents.pointerClickHandler);
                    }

                    if (newPressed != null)
                    {
                        //Then If our input is over the canvas, we can set that pointer down new object to our event manager
                        PointEvents.pointerPress = newPressed;
                        CurrentPressed = newPressed;

                        //Selects the new gameobject (raises event canvas.onselect basically)
                        VALNODEXCanvasInputModule.Instance.Select(CurrentPressed);
                        CanvasUsed = true;
                    }

                    // Method used for pointer primarily, like when pressing the trigger on the selector, since there's no mouse drag on world space (like Virtual Reality)
                    ExecuteEvents.Execute(CurrentPressed, PointEvents, ExecuteEvents.beginDragHandler);

                    PointEvents.pointerDrag = CurrentPressed;
                    CurrentDragging = CurrentPressed;
                }
            }

            // On release, end drag and drop are sent before pointer up.
            if (ButtonSel2LeftUp())
            {
                // this is like the opposition of before, when your mouse releases a drag for a drag and drop case
                if (CurrentDragging)
                {
                    ExecuteEvents.Execute(CurrentDragging, PointEvents, ExecuteEvents.endDragHandler);
                    if (CurrentLook != null)
                    {
                        // Drop goes to the object under the pointer at release, which may differ
                        // from the dragged one.
                        ExecuteEvents.ExecuteHierarchy(CurrentLook, PointEvents, ExecuteEvents.dropHandler);
                    }
                    PointEvents.pointerDrag = null;
                    CurrentDragging = null;
                }

                // When releasing the trigger, release button stuff also
                if (CurrentPressed)
                {
                    ExecuteEvents.Execute(CurrentPressed, PointEvents, ExecuteEvents.pointerUpHandler);
                    PointEvents.rawPointerPress = null;
                    PointEvents.pointerPress = null;
                    CurrentPressed = null;
                }
            }

            // If we don't drag, we don't care
            if (CurrentDragging != null)
            {
                // Drag is sent every frame while held, including the frame of the press.
                ExecuteEvents.Execute(CurrentDragging, PointEvents, ExecuteEvents.dragHandler);
            }
        }
    }
}
