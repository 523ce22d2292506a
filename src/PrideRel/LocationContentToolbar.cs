/*
 * Resizes the location toolbar whenever a UserInterfaceLineHeightEvent arrives on the UniRx
 * MessageBroker; the subscription ends when this component is destroyed.
 */
using UnityEngine;
using UniRx;

namespace PrideRel {
	public class LocationContentToolbar : MonoBehaviour 
	{
		[SerializeField] public RectTransform InputSearch;
		[SerializeField] public RectTransform BtnCreate;
		[SerializeField] public RectTransform BtnDelete;
		
		void Start() {			
			MessageBroker.Default.Receive<UserInterfaceLineHeightEvent>()
						.TakeUntilDestroy(this)
						.Subscribe(OnUserInterfaceLineHeight);
		}

		private void OnUserInterfaceLineHeight(UserInterfaceLineHeightEvent evt) {
			// Buttons are two units smaller than the line: height 24 gives 22-unit square buttons,
			// and the search field shrinks by 44 so that both buttons fit beside it.
			int toolbarHeight = evt.Height - 2;

			if(InputSearch != null) {
				InputSearch.sizeDelta = new Vector2(-(toolbarHeight * 2), toolbarHeight);
			}

			if(BtnCreate != null) {
				BtnCreate.offsetMax = new Vector2(-toolbarHeight, 0);
				BtnCreate.sizeDelta = new Vector2(toolbarHeight, toolbarHeight);
			}
			
			if(BtnDelete != null) {
				BtnDelete.sizeDelta = new Vector2(toolbarHeight, toolbarHeight);
			}
		}
	}
}
