/*
 * Serializable settings for a canvas hung under a pivot object, whose rotation places it around
 * its parent. CanvasPos holds yaw in x and pitch in y, in degrees, and setting it turns the pivot.
 * SetHoloSize sets how far in front of the pivot the canvas sits. The CanvasPos setter needs a
 * pivot, which comes from the inspector, SetParent or SetHoloCanvas.
 */
using UnityEngine;

namespace PrideRel {
    [System.Serializable]
    public class HoloCanvas {

        [SerializeField]
        public GameObject m_canvas;         

        [SerializeField]
        private GameObject m_canvasPivot;

        [SerializeField]
        private bool m_pinned;

        [SerializeField]
        private string m_canvasName = "Canvas";

        [SerializeField]
        private Vector2 m_canvasPos = Vector2.zero;

        public string CanvasName {
            get { return m_canvasName; }
            set { m_canvasName = value; }
        }

        public bool Pinned {
            get { return m_pinned; }
            set { m_pinned = value; }
        }
        
        public Vector2 CanvasPos {
            get { return m_canvasPos; }
            set {
                m_canvasPos = value;
                // Pitch comes from y and yaw from x, so (30, 10) gives Euler angles (10, 30, 0).
                m_canvasPivot.transform.localEulerAngles = new Vector3(m_canvasPos.y, m_canvasPos.x, 0);
            }
        }

        /// <summary>
        /// An existing pivot is moved under parent, keeping its local values, and turned to
        /// CanvasPos. Otherwise a new pivot is made and the canvas moved under it with no rotation
        /// applied. With neither object, nothing happens.
        /// </summary>
        public void SetParent(Transform parent) {
            if (m_canvasPivot != null) {
                m_canvasPivot.transform.SetParent(parent, false);
                m_canvasPivot.transform.localRotation = Quaternion.Euler(m_canvasPos.y, m_canvasPos.x, 0.0f);
            } else if (m_canvas != null) {
                m_canvasPivot = new GameObject(m_canvas.name + "Pivot");
                m_canvasPivot.transform.SetParent(parent, false);
                m_canvas.transform.SetParent(m_canvasPivot.gameObject.transform, false);
            }
        }

        public void SetHoloSize(float newSize) {
            if (m_canvas != null) {
                // The size is the distance along the pivot's local forward axis.
                m_canvas.transform.localPosition = new Vector3(0, 0, newSize);
            }
        }

        public void SetHoloCanvas(string name, GameObject newCanvas, Vector2 pos) {
            m_canvas = newCanvas;
            m_canvasPos = pos;
            // newCanvas must already have a parent, which becomes the pivot; its local rotation
            // is set, as elsewhere.
            m_canvasPivot = m_canvas.transform.parent.gameObject;
            m_canvas.transform.localRotation = Quaternion.identity;
            m_canvasPivot.transform.localRotation = Quaternion.Euler(m_canvasPos.y, m_canvasPos.x, 0.0f);
        }
        
        public void MoveHoloCanvas(Vector2 NewPos) {
            CanvasPos = NewPos;
        }

    }
}
