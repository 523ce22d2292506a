// Stand-in for the Multiplatform Runtime Level Editor's LE_LevelEditor.LEInput.LE_InputDeviceBase
// and LE_IInputHandler (an input device drives the editor through its handler).
using UnityEngine;

namespace LE_LevelEditor.LEInput
{
    public interface LE_IInputHandler
    {
        void SetCursorPosition(Vector3 p_cursorScreenCoords);
        void SetIsCursorAction(bool p_isCursorAction);
        void MoveCamera(Vector3 p_fromScreenCoords, Vector3 p_toScreenCoords);
    }

    public abstract class LE_InputDeviceBase
    {
        protected LE_IInputHandler m_inputHandler;

        public LE_InputDeviceBase(LE_IInputHandler p_inputHandler)
        {
            m_inputHandler = p_inputHandler;
        }

        public abstract void Update();
        public abstract void Destroy();
    }
}
