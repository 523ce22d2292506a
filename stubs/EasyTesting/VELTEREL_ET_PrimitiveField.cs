// Stand-in for the Easy Testing library's SolveTia.VELTEREL_ET_PrimitiveField: the base of the
// widgets that show and edit one field of a registered object.
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace SolveTia
{
    public abstract class VELTEREL_ET_PrimitiveField : MonoBehaviour
    {
        public Text NameText;
        public Text MiniName;
        public Text TypeText;
        public Text PathText;
        public Text MiniValue;

        protected FieldInfo _fieldInfo;
        protected VELTEREL_EasyTesting.FieldType _fieldType;
        protected Object _scriptInstance;
        protected object _customValue;
        protected bool isEditable = true;
        protected bool inEditMode;

        public abstract void Initialize(FieldInfo fieldInfo, string path, VELTEREL_EasyTesting.FieldType fieldType, Object dataObj, bool canEdit);
        protected abstract IEnumerator AutoUpdateValue();
        protected abstract void UpdateCurrentValue();
        protected abstract void CastValue();
        public abstract void EditSaveClick();

        public virtual void EnableEditMode()
        {
            inEditMode = true;
        }

        public virtual void DisableEditMode()
        {
            inEditMode = false;
        }

        // A read-only field never enters edit mode.
        protected void MakeItReadOnly()
        {
            isEditable = false;
            if (inEditMode)
            {
                DisableEditMode();
            }
        }

        // The widget goes away when the object it shows is destroyed.
        protected void StartFieldExistenceCheck()
        {
            StartCoroutine(CheckFieldExistence());
        }

        private IEnumerator CheckFieldExistence()
        {
            while (_scriptInstance != null)
            {
                yield return new WaitForSeconds(1f);
            }
            Destroy(gameObject);
        }
    }
}
