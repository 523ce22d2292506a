/*
 * Resizes the search field and the create and delete buttons whenever a line-height event arrives.
 * The subscription is made in Start and lasts until this object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

using PrideRel;


public class ViewsContentToolbar : MonoBehaviour {

	[SerializeField] public RectTransform InputSearch;
	[SerializeField] public RectTransform BtnCreate;
	[SerializeField] public RectTransform BtnDelete;

	void Start () {
		MessageBroker.Default.Receive<PrideRel.UserInterfaceLineHeightEvent>().TakeUntilDestroy(this).Subscribe(OnUserInterfaceLineHeight);
	}
	
	private void OnUserInterfaceLineHeight(UserInterfaceLineHeightEvent evt)
	{
		// Height 30 gives 28. The search field's sizeDelta becomes (-56, 28), both buttons become
		// 28 square, and the create button shifts 28 left.
		int newHeight = evt.Height-2;
		if(InputSearch!=null) {
			InputSearch.sizeDelta = new Vector2(-(newHeight*2), newHeight);
		}
		if(BtnCreate!=null) {
			BtnCreate.offsetMax = new Vector2(-newHeight, 0f);
			BtnCreate.sizeDelta = new Vector2(newHeight, newHeight);
		}
		if(BtnDelete!=null) {
			BtnDelete.sizeDelta = new Vector2(newHeight, newHeight);
		}
	}
}
