/*
 * Shows a bool field of another object as a pair of true/false toggles and keeps them in step with
 * it. The field is read by reflection every half second while not editing, and it is written back
 * when the user saves. Initialize stores the field, the target object and whether editing is
 * allowed, fills the labels, and starts in non-edit mode before it launches the polling coroutine.
 * EditSaveClick switches between editing and saving. OnTgValChanged recolours each toggle's image
 * as the user clicks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SolveTia
{
    public class VELTEREL_ET_BoolField : VELTEREL_ET_PrimitiveField
    {
        public Toggle trueToggle;
        public Toggle falseToggle;
        public Image truetgImg;
        public Image falsetgImg;

        public override void Initialize(System.Reflection.FieldInfo fieldInfo, string path , VELTEREL_EasyTesting.FieldType fieldType, Object dataObj, bool canEdit)
        {
            _fieldInfo = fieldInfo;
            _fieldType = fieldType;
            _scriptInstance = dataObj;
            isEditable = canEdit;
            NameText.text = fieldInfo.Name;
            MiniName.text = fieldInfo.Name;
            TypeText.text = fieldType.ToString();
            PathText.text = path;
            // Runs before the read-only check, so the toggles start non-interactive whatever
            // canEdit is.
            DisableEditMode();
            if(!isEditable)
                MakeItReadOnly();

            StartFieldExistenceCheck();
            StartCoroutine(AutoUpdateValue());
        }
        
        public override void EnableEditMode()
        {
            base.EnableEditMode();
            trueToggle.interactable = true;
            falseToggle.interactable = true;

        }
        public override void DisableEditMode()
        {
            base.DisableEditMode();
            trueToggle.interactable = false;
            falseToggle.interactable = false;
        }

        protected override IEnumerator AutoUpdateValue()
        {
            // Outside edit mode it refreshes every 0.5 s. In edit mode it only waits one frame at
            // a time, so polling never overwrites the choice the user is making.
            while (true)
            {
                if (!inEditMode)
                {
                    UpdateCurrentValue();
                    yield return new WaitForSeconds(.5f);
                }
                else
                    yield return null;
            }            
        }
        
        protected override void UpdateCurrentValue()
        {
            // The cast assumes the field holds a bool; any other field type throws
            // InvalidCastException here.
            bool val = (bool)_fieldInfo.GetValue(_scriptInstance);           
            SetToggleTo(val);
            MiniValue.text = val.ToString();
        }
        protected override void CastValue()
        {
            // Only trueToggle is read, so the saved value depends on it alone, whatever
            // falseToggle shows.
            if (trueToggle.isOn)
                _customValue = true;
            else
                _customValue = false;
        }

        /// <summary>
        /// Both toggles and both images are set on every call, so the one matching val is on and
        /// green and the other is off and black.
        /// </summary>
        void SetToggleTo(bool val)
        {
            if (val)
            {
                trueToggle.isOn = true;
                falseToggle.isOn = false;
                truetgImg.color = Color.green;
                falsetgImg.color = Color.black;
            }
            else
            {
                falseToggle.isOn = true;
                trueToggle.isOn = false;
                falsetgImg.color = Color.green;
                truetgImg.color = Color.black;
            }
        }

        public override void EditSaveClick()
        {
            // The first click enters edit mode. The next click leaves it, then reads the toggles
            // and writes the field.
            if (inEditMode == false)
            {
                EnableEditMode();
            }
            else
            {
                DisableEditMode();
                // Leaving edit mode only changes interactable, so the toggles still hold the
                // user's choice when CastValue reads them.
                CastValue();
                _fieldInfo.SetValue(_scriptInstance, _customValue);
            }
        }

        public void OnTgValChanged(Toggle tg)
        {
            if(tg == trueToggle)
            {
                if (tg.isOn)                
                    truetgImg.color = Color.green;                
                else
                    truetgImg.color = Color.black;
            }
            else if(tg == falseToggle)
            {
                if (tg.isOn)                
                    falsetgImg.color = Color.green;                
                else
                    falsetgImg.color = Color.black; 
            }
        }
    }

}
