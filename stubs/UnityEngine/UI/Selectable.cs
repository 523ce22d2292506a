// Stand-in for Unity's UnityEngine.UI selectables: Selectable, Button, Toggle, ToggleGroup, Scrollbar, Slider, InputField
// (engine stand-in, see README). State that Instantiate copies is in [SerializeField] fields; events fire as Unity's do.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                m_Interactable = value;
                EventSystem es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject)
                {
                    es.SetSelectedGameObject(null);
                }
            }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        // Interactable, and no enabled CanvasGroup above (up to one that ignores its parents) forbids it.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                    {
                        continue;
                    }
                    if (!group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es != null && !es.alreadySelecting)
            {
                es.SetSelectedGameObject(gameObject);
            }
        }

        /// <summary>
        /// Any pointer button selects here; Unity's Selectable reacts to the left button only and
        /// does not select when its navigation mode is None.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            EventSystem es = EventSystem.current;
            if (IsInteractable() && es != null && !es.alreadySelecting)
            {
                es.SetSelectedGameObject(gameObject, eventData);
            }
        }

        // A selectable accepts selection; Unity only changes its look here, which is not modelled.
        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }

        /// <summary>
        /// Clicks of any button press it, and Toggle does the same; Unity's Button and Toggle
        /// ignore all but the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (m_Group != null && m_IsOn && IsActive())
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        // In a group that does not allow switching off, the last toggle on stays on; turning one on turns the others off.
        private void Set(bool value)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(m_IsOn);
        }

        private void InternalToggle()
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        // The group's members: the active toggles of the loaded objects that name it.
        private List<Toggle> Members()
        {
            List<Toggle> members = new List<Toggle>();
            foreach (Toggle toggle in FindObjectsOfType<Toggle>())
            {
                if (toggle.group == this && toggle.IsActive())
                {
                    members.Add(toggle);
                }
            }
            return members;
        }

        /// <summary>
        /// A toggle outside the group is accepted here; Unity throws an ArgumentException for it.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in Members())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            return Members().Exists(t => t.isOn);
        }
    }

    // A value from 0 to 1; onValueChanged fires when it changes.
    // A press or a drag on it sets its value from where the pointer lies along it, from its left end to its right.
    public class Scrollbar : Selectable, IDragHandler
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (clamped == m_Value)
                {
                    return;
                }
                m_Value = clamped;
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>
        /// A press jumps the value to the pointer. Unity's Scrollbar instead steps by size towards
        /// the pointer while held, and its drag keeps the grab offset and allows for the handle's
        /// size.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            OnDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            float along;
            if (IsInteractable() && Slider.Along((RectTransform)transform, eventData, out along))
            {
                value = along;
            }
        }
    }

    // A value between minValue and maxValue; onValueChanged fires when it changes.
    // A press or a drag on it sets its value from where the pointer lies along it, from its left end to its right.
    public class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        /// <summary>
        /// Changing either bound leaves value as it is; Unity re-clamps value to the new range and
        /// fires onValueChanged if it moved.
        /// </summary>
        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (clamped == m_Value)
                {
                    return;
                }
                m_Value = clamped;
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>
        /// A press always jumps the value to the pointer across the slider's own rectangle; Unity
        /// measures along the handle or fill area and ignores a press on the handle.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            OnDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            float along;
            if (IsInteractable() && Along((RectTransform)transform, eventData, out along))
            {
                value = Mathf.Lerp(m_MinValue, m_MaxValue, along);
            }
        }

        // Where the pointer lies along a bar, seen from the camera of its press: 0 at its left end, 1 at its right.
        internal static bool Along(RectTransform rect, PointerEventData eventData, out float along)
        {
            Vector2 local;
            bool hit = RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position, eventData.pressEventCamera, out local);
            along = (local.x - rect.rect.xMin) / rect.rect.width;
            return hit;
        }
    }

    // Text the code sets or the keyboard types while focused; focus through selection, clicks and ActivateInputField;
    // onEndEdit when focus ends.
    public class InputField : Selectable, IPointerClickHandler, IUpdateSelectedHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected string m_Text = String.Empty;
        [SerializeField] private TouchScreenKeyboardType m_KeyboardType;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private bool m_AllowInput;
        private bool m_SelectAll;

        public string text
        {
            get { return m_Text; }
            // The text is stored as given; Unity's InputField also cuts it to its character limit
            // and validates it for its content type.
            set
            {
                string newText = value ?? String.Empty;
                if (newText == m_Text)
                {
                    return;
                }
                m_Text = newText;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public TouchScreenKeyboardType keyboardType
        {
            get { return m_KeyboardType; }
            set { m_KeyboardType = value; }
        }

        public bool isFocused
        {
            get { return m_AllowInput; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // Selects the field and gives it focus; gaining the focus selects its whole text.
        public void ActivateInputField()
        {
            // Focus comes at once and needs no text component; Unity returns without a text
            // component that has a font, and grants focus only at the field's next LateUpdate.
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            EventSystem es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject && !es.alreadySelecting)
            {
                es.SetSelectedGameObject(gameObject);
            }
            m_SelectAll |= !m_AllowInput;
            m_AllowInput = true;
        }

        public void DeactivateInputField()
        {
            if (!m_AllowInput)
            {
                return;
            }
            m_AllowInput = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            ActivateInputField();
        }

        // The input module sends the selected field its update each frame: it takes the frame's typed characters, which
        // replace a selected whole text.
        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            // Every character of Input.inputString is appended as it comes, backspace and return
            // included; Unity reads keyboard events instead, deleting on backspace and ending the
            // edit on return in a single-line field.
            if (m_AllowInput && Input.inputString.Length > 0)
            {
                text = (m_SelectAll ? String.Empty : text) + Input.inputString;
                m_SelectAll = false;
            }
        }
    }
}
