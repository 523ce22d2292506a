/*
 * Drag handle that moves or resizes TargetRectTransform. It turns each pointer movement in screen
 * pixels into a world distance at the PresenterFlatMode depth, then into rect units through its
 * Coeff. OnValidate picks the cursor texture and the resize sign. Start must find a
 * PresenterFlatMode above the parent before any drag arrives. Hovering swaps the system cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PrideRel
{
	public class ValnodexDragPanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler 
	{

		/// <summary>
		/// Must be assigned, since OnDrag reads and writes it with no null check.
		/// </summary>
		public RectTransform TargetRectTransform;

		/// <summary>
		/// Lower bounds on the resulting size; zero or a negative value turns the bound off.
		/// </summary>
		public int MinSizeX;
		public int MinSizeY;

		public enum FlatDragMode
		{
			Horizontal,
			Vertical,
			Both
		}

		public enum FlatDragTarget
		{
			Position,
			SizeTopLeft,
			SizeBottomRight
		}
		public FlatDragMode DragMode = FlatDragMode.Both;
		public FlatDragTarget DragTarget = FlatDragTarget.SizeBottomRight;
		/// <summary>
		/// Sign applied to size changes: -1 for SizeBottomRight, so moving right widens; +1 for
		/// SizeTopLeft, so moving right narrows while the position moves right.
		/// </summary>
		private int SizeCoeff = 1;
		private PresenterFlatMode m_PresenterFlatMode;


		void Start () {

            // Starts the search at the parent and goes up; with no PresenterFlatMode found the
            // field stays null and OnDrag throws.
            m_PresenterFlatMode = transform.parent.GetComponentInParent<PresenterFlatMode>();
			// Unity calls OnValidate only in the editor, so calling it here loads the cursor and
			// sets SizeCoeff in builds too.
			OnValidate ();
		}

		void Update () {

		}

		private Vector3 newDragedPos;
		private Vector3 newDragedSize;
		private Vector3 OldPointerPos;
		private Texture2D DragCursor;

		//--------------------------------------------------------------------

		public void OnValidate(){

			switch (DragMode) {
			case FlatDragMode.Horizontal:
				// If the resource is missing, DragCursor is null and hovering shows the default
				// cursor.
				DragCursor = Resources.Load ("SpatialUI/Cursors/Native/CursorDragHorizontal") as Texture2D;
				break;
			case FlatDragMode.Vertical:
				DragCursor = Resources.Load ("SpatialUI/Cursors/Native/CursorDragVertical") as Texture2D;
				break;
			case FlatDragMode.Both:
				DragCursor = Resources.Load ("SpatialUI/Cursors/Native/CursorDragBoth") as Texture2D;
				break;
			}

			if (DragTarget == FlatDragTarget.SizeBottomRight) {
				SizeCoeff = -1;
			} else {
				SizeCoeff = 1;
			}
		}
		
		public void OnBeginDrag(PointerEventData pointerEventData){

			OldPointerPos =  pointerEventData.position;
		}

		public void OnDrag(PointerEventData pointerEventData){

			newDragedPos = TargetRectTransform.localPosition;
			newDragedSize = TargetRectTransform.sizeDelta;

			Debug.Log ("pointerEventData.position: " + pointerEventData.position);
			Debug.Log ("pointerEventData.delta: " + pointerEventData.delta);

			// Projects the screen origin and points offset by the pixel delta on each axis; the
			// distance between them is the world length of that delta at the canvas depth, with
			// the sign taken from the branch below.
			Vector3 origin = Camera.main.ScreenToWorldPoint(new Vector3(0,0,m_PresenterFlatMode.offset.z));
            
            Vector3 shiftedX = Camera.main.ScreenToWorldPoint(new Vector3(
                (pointerEventData.position.x - OldPointerPos.x), 0, m_PresenterFlatMode.offset.z));
			Vector3 shiftedY = Camera.main.ScreenToWorldPoint(new Vector3(
                0,(pointerEventData.position.y - OldPointerPos.y),m_PresenterFlatMode.offset.z));

			if (DragMode == FlatDragMode.Horizontal || DragMode == FlatDragMode.Both) {

                // A zero delta takes the else branch with distance zero, so nothing changes.
                if ((pointerEventData.position.x - OldPointerPos.x) > 0)
                {
                    newDragedPos.x += (Vector3.Distance(origin,shiftedX) * m_PresenterFlatMode.Coeff);
                    // With Coeff 1000, a move of 0.012 world units to the right adds 12 to x, and
                    // under SizeBottomRight also adds 12 to the width.
                    newDragedSize.x -= (Vector3.Distance(origin,shiftedX) * m_PresenterFlatMode.Coeff) * SizeCoeff;
                }
				else
				{
                    newDragedPos.x -= (Vector3.Distance(origin,shiftedX) * m_PresenterFlatMode.Coeff);
                    newDragedSize.x += (Vector3.Distance(origin,shiftedX) * m_PresenterFlatMode.Coeff) * SizeCoeff;
                }        
			}
			if (DragMode == FlatDragMode.Vertical || DragMode == FlatDragMode.Both) {
                if ((pointerEventData.position.y - OldPointerPos.y) > 0)
                {
                    newDragedPos.y += (Vector3.Distance(origin,shiftedY) * m_PresenterFlatMode.Coeff);
                    // Screen y grows upward, so under SizeBottomRight moving up shrinks the height
                    // and moving down grows it.
                    newDragedSize.y += (Vector3.Distance(origin,shiftedY) * m_PresenterFlatMode.Coeff) * SizeCoeff;
                }
				else
				{
                    newDragedPos.y -= (Vector3.Distance(origin,shiftedY) * m_PresenterFlatMode.Coeff);
                    newDragedSize.y -= (Vector3.Distance(origin,shiftedY) * m_PresenterFlatMode.Coeff) * SizeCoeff;
				}
			}
            
			// The bounds apply to the size only; the position is computed before clamping.
			if (MinSizeX > 0 && newDragedSize.x < MinSizeX){
				newDragedSize.x = MinSizeX;
			}
			if (MinSizeY > 0 && newDragedSize.y < MinSizeY){
				newDragedSize.y = MinSizeY;
			}

			// Position moves only, SizeTopLeft writes both position and size, and SizeBottomRight
			// writes size only.
			if (DragTarget == FlatDragTarget.Position)
			{
				TargetRectTransform.localPosition = newDragedPos;

			}else if (DragTarget == FlatDragTarget.SizeTopLeft)
			{
				TargetRectTransform.localPosition = newDragedPos;
				TargetRectTransform.sizeDelta = newDragedSize;
			}else{
				TargetRectTransform.sizeDelta = newDragedSize;
			}
            
			// Per-event reference point, so each OnDrag applies only the movement since the
			// previous event.
			OldPointerPos =  pointerEventData.position;
		}

		public void OnEndDrag(PointerEventData pointerEventData){

		}

		void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData){
			// Hotspot at 16,16 pixels from the texture's top-left.
			Cursor.SetCursor (DragCursor, new Vector2 (16f, 16f), CursorMode.Auto);
		}

		void IPointerExitHandler.OnPointerExit(PointerEventData eventData){
			Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
		}

	}
}
