/*
 * Swaps the system cursor to OverCursor while the pointer is over this UI element and restores the
 * default cursor when it leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideRel
{

	public class ValnodexCursorController : MonoBehaviour, 
		IPointerEnterHandler, 
		IPointerExitHandler		
	{
		public Texture2D OverCursor;

		#region EventSystems Interface
		void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
		{			
			// The hotspot at pixel (16,16) is the point of the texture that marks the click
			// position.
			Cursor.SetCursor(OverCursor, new Vector2(16,16), CursorMode.Auto);											
		}
		
		void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
		{
			// A null texture restores the default cursor.
			Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		}
		#endregion
	}

}
