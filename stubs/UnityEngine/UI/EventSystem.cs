// Stand-in for Unity's UnityEngine.EventSystems core: UIBehaviour, EventSystem, event data, RaycastResult,
// BaseRaycaster (engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Route pointer and selection input for the UI. Each frame the current EventSystem ticks its
    /// active input modules, keeps its module while that module still wants to run or else switches
    /// to the first that does, and lets it Process. RaycastAll gathers and orders hits, and
    /// SetSelectedGameObject sends deselect and then select. UIBehaviour has only these few
    /// callbacks, unlike Unity's, which also has Awake, OnDestroy and layout callbacks.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here, unlike Unity, which keeps it for
        /// currentInputModule and selectedObject.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }

        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }

        public virtual void Reset()
        {
            used = false;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public List<GameObject> hovered = new List<GameObject>();

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }

        public Camera enterEventCamera
        {
            get { return pointerCurrentRaycast.module == null ? null : pointerCurrentRaycast.module.eventCamera; }
        }

        public Camera pressEventCamera
        {
            get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; }
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority
        {
            get { return int.MinValue; }
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        private readonly List<BaseInputModule> m_SystemInputModules = new List<BaseInputModule>();
        private BaseInputModule m_CurrentInputModule;
        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private BaseEventData m_DummyData;

        // The first active, enabled EventSystem (Unity keeps one current system).
        public static EventSystem current
        {
            get
            {
                if (s_Current == null || !s_Current.isActiveAndEnabled)
                {
                    s_Current = null;
                    foreach (EventSystem es in FindObjectsOfType<EventSystem>())
                    {
                        if (es.isActiveAndEnabled)
                        {
                            s_Current = es;
                            break;
                        }
                    }
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (s_Current == null)
            {
                s_Current = this;
            }
        }

        protected override void OnDisable()
        {
            if (m_CurrentInputModule != null)
            {
                m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = null;
            }
            if (s_Current == this)
            {
                s_Current = null;
            }
            base.OnDisable();
        }

        // Collects the active input modules on this object.
        public void UpdateModules()
        {
            m_SystemInputModules.Clear();
            foreach (BaseInputModule module in GetComponents<BaseInputModule>())
            {
                if (module.IsActive())
                {
                    m_SystemInputModules.Add(module);
                }
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_DummyData == null)
            {
                m_DummyData = new BaseEventData(this);
            }
            m_DummyData.Reset();
            SetSelectedGameObject(selected, m_DummyData);
        }

        // Sends deselect to the old selection and select to the new one.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected)
                {
                    return;
                }
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        // Asks every active raycaster of the loaded objects, then sorts the hits front to back.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster raycaster in FindObjectsOfType<BaseRaycaster>())
            {
                if (raycaster.IsActive())
                {
                    raycaster.Raycast(eventData, raycastResults);
                }
            }
            raycastResults.Sort(RaycastComparer);
        }

        private static int RaycastComparer(RaycastResult lhs, RaycastResult rhs)
        {
            if (lhs.module != rhs.module)
            {
                Camera lhsCamera = lhs.module.eventCamera;
                Camera rhsCamera = rhs.module.eventCamera;
                if (lhsCamera != null && rhsCamera != null && lhsCamera.depth != rhsCamera.depth)
                {
                    return rhsCamera.depth.CompareTo(lhsCamera.depth);
                }
                // There is no renderOrderPriority step in this stub, unlike Unity, which compares
                // it right after sortOrderPriority.
                if (lhs.module.sortOrderPriority != rhs.module.sortOrderPriority)
                {
                    return rhs.module.sortOrderPriority.CompareTo(lhs.module.sortOrderPriority);
                }
            }
            // Raw sorting-layer IDs are compared here, unlike Unity, which first turns them into
            // layer values.
            if (lhs.sortingLayer != rhs.sortingLayer)
            {
                return rhs.sortingLayer.CompareTo(lhs.sortingLayer);
            }
            if (lhs.sortingOrder != rhs.sortingOrder)
            {
                return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
            }
            if (lhs.depth != rhs.depth && lhs.module == rhs.module)
            {
                return rhs.depth.CompareTo(lhs.depth);
            }
            if (lhs.distance != rhs.distance)
            {
                return lhs.distance.CompareTo(rhs.distance);
            }
            return lhs.index.CompareTo(rhs.index);
        }

        // Each frame the current system picks its module (the active one that wants to run) and lets it Process.
        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            UpdateModules();
            foreach (BaseInputModule module in m_SystemInputModules)
            {
                module.UpdateModule();
            }
            if (m_CurrentInputModule == null || !m_SystemInputModules.Contains(m_CurrentInputModule)
                || !m_CurrentInputModule.IsModuleSupported() || !m_CurrentInputModule.ShouldActivateModule())
            {
                BaseInputModule next = null;
                foreach (BaseInputModule module in m_SystemInputModules)
                {
                    if (module.IsModuleSupported() && module.ShouldActivateModule())
                    {
                        next = module;
                        break;
                    }
                }
                ChangeEventModule(next);
            }
            // Process runs even on the frame the module changed, unlike Unity, which skips it on
            // that frame.
            if (m_CurrentInputModule != null)
            {
                m_CurrentInputModule.Process();
            }
        }

        private void ChangeEventModule(BaseInputModule module)
        {
            if (m_CurrentInputModule == module)
            {
                return;
            }
            if (m_CurrentInputModule != null)
            {
                m_CurrentInputModule.DeactivateModule();
            }
            if (module != null)
            {
                module.ActivateModule();
            }
            m_CurrentInputModule = module;
        }
    }
}
