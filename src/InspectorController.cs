using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using PrideRel;


/// <summary>
/// Keeps nine typed fields in sync with the transform of VALNODEXPanelManager's selected object and
/// writes edits back to it.
/// </summary>
public class InspectorController : MonoBehaviour
{
	public InputField PosX;
	public InputField PosY;
	public InputField PosZ;
	public InputField RotX;
	public InputField RotY;
	public InputField RotZ;
	public InputField ScaleX;
	public InputField ScaleY;
	public InputField ScaleZ;
	// Use this for initialization
	void Start ()
	{
		// Select triggers are only wired when actorType is 0; for other actors EditedField is
		// never set, so only focus guards the fields.
		if((int)VALNODEXConfigManager.Instance.actorType==0)
		{
			// Each trigger records which field was last selected, so Update will not overwrite
			// text the user is typing or has just typed.
			EventTrigger PosXTrigger = PosX.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie0 = new EventTrigger.Entry ();
			entrie0.eventID = EventTriggerType.Select;
			entrie0.callback.AddListener( ( data ) => { OnSelectField((PosX).gameObject); } );
			PosXTrigger.triggers.Add(entrie0);

			EventTrigger PosYTrigger = PosY.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie1 = new EventTrigger.Entry ();
			entrie1.eventID = EventTriggerType.Select;
			entrie1.callback.AddListener( ( data ) => { OnSelectField((PosY).gameObject); } );
			PosYTrigger.triggers.Add(entrie1);

			EventTrigger PosZTrigger = PosZ.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie2 = new EventTrigger.Entry ();
			entrie2.eventID = EventTriggerType.Select;
			entrie2.callback.AddListener( ( data ) => { OnSelectField((PosZ).gameObject); } );
			PosZTrigger.triggers.Add(entrie2);

			EventTrigger RotXTrigger = RotX.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie3 = new EventTrigger.Entry ();
			entrie3.eventID = EventTriggerType.Select;
			entrie3.callback.AddListener( ( data ) => { OnSelectField((RotX).gameObject); } );
			RotXTrigger.triggers.Add(entrie3);

			EventTrigger RotYTrigger = RotY.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie4 = new EventTrigger.Entry ();
			entrie4.eventID = EventTriggerType.Select;
			entrie4.callback.AddListener( ( data ) => { OnSelectField((RotY).gameObject); } );
			RotYTrigger.triggers.Add(entrie4);

			EventTrigger RotZTrigger = RotZ.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie5 = new EventTrigger.Entry ();
			entrie5.eventID = EventTriggerType.Select;
			entrie5.callback.AddListener( ( data ) => { OnSelectField((RotZ).gameObject); } );
			RotZTrigger.triggers.Add(entrie5);

			EventTrigger ScaleXTrigger = ScaleX.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie6 = new EventTrigger.Entry ();
			entrie6.eventID = EventTriggerType.Select;
			entrie6.callback.AddListener( ( data ) => { OnSelectField((ScaleX).gameObject); } );
			ScaleXTrigger.triggers.Add(entrie6);

			EventTrigger ScaleYTrigger = ScaleY.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie7 = new EventTrigger.Entry ();
			entrie7.eventID = EventTriggerType.Select;
			entrie7.callback.AddListener( ( data ) => { OnSelectField((ScaleY).gameObject); } );
			ScaleYTrigger.triggers.Add(entrie7);

			EventTrigger ScaleZTrigger = ScaleZ.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry entrie8 = new EventTrigger.Entry ();
			entrie8.eventID = EventTriggerType.Select;
			entrie8.callback.AddListener( ( data ) => { OnSelectField((ScaleZ).gameObject); } );
			ScaleZTrigger.triggers.Add(entrie8);
		}
	}

	private GameObject EditedField;
	private Transform SelTransform;
	private bool NeedUpdate;
	

	// Update is called once per frame
	void Update ()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			// Fields are refreshed only when the selection changes to a different transform, not
			// every frame, so moves made elsewhere do not show until reselecting.
			if(SelTransform!=VALNODEXPanelManager.Instance.SelectedObject.transform)
			{

				SelTransform=VALNODEXPanelManager.Instance.SelectedObject.transform;
				// An edit of the previous selection is over.
				EditedField=null;

				// Skips a field that has focus, so a half-typed value is not replaced.
				if(!PosX.isFocused && PosX.gameObject != EditedField)
				{
					// "##0.###" keeps at most three decimals and always one integer digit, e.g.
					// 12.34567 shows as "12.346" and 0.5 as "0.5".
					PosX.text = SelTransform.position.x.ToString("##0.###");
				}
				if(!PosY.isFocused && PosY.gameObject != EditedField)
				{
					PosY.text = SelTransform.position.y.ToString("##0.###");
				}
				if(!PosZ.isFocused && PosZ.gameObject != EditedField)
				{
					PosZ.text = SelTransform.position.z.ToString("##0.###");
				}

				if(!RotX.isFocused && RotX.gameObject != EditedField)
				{
					// Shows eulerAngles, which Unity reports in 0 to 360, so a typed -90 comes
					// back as 270.
					RotX.text = SelTransform.eulerAngles.x.ToString("##0.###");
				}
				if(!RotY.isFocused && RotY.gameObject != EditedField)
				{
					RotY.text = SelTransform.eulerAngles.y.ToString("##0.###");
				}
				if(!RotZ.isFocused && RotZ.gameObject != EditedField)
				{
					RotZ.text = SelTransform.eulerAngles.z.ToString("##0.###");
				}

				if(!ScaleX.isFocused && ScaleX.gameObject != EditedField)
				{
					// Shows localScale while position and rotation are shown in world space.
					ScaleX.text = SelTransform.localScale.x.ToString("##0.###");
				}
				if(!ScaleY.isFocused && ScaleY.gameObject != EditedField)
				{
					ScaleY.text = SelTransform.localScale.y.ToString("##0.###");
				}
				if(!ScaleZ.isFocused && ScaleZ.gameObject != EditedField)
				{
					ScaleZ.text = SelTransform.localScale.z.ToString("##0.###");
				}

			}
		}
		else
		{
			// With no selection every field reads "0", including scale, and this runs every frame,
			// so typing is overwritten until something is selected; the next selection, even the
			// same object, fills the fields again.
			SelTransform = null;
			PosX.text = "0";
			PosY.text = "0";
			PosZ.text = "0";

			RotX.text = "0";
			RotY.text = "0";
			RotZ.text = "0";

			ScaleX.text = "0";
			ScaleY.text = "0";
			ScaleZ.text = "0";
		}
	}

	public void OnSelectField(GameObject TextObject)
	{
		EditedField=TextObject;
	}
	/// <summary>
	/// Each On* handler replaces one axis and keeps the other two; text that float.TryParse
	/// rejects, such as an empty field, leaves the object unchanged.
	/// </summary>
	public void OnPosX()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			// float.TryParse uses the current culture, so the decimal separator expected depends
			// on the system locale.
			if(float.TryParse(PosX.text, out TextValue))
			{
				SelTransform.position=new Vector3(TextValue, SelTransform.position.y, SelTransform.position.z);
				SetNewTransform();
			}
		}
	}
	public void OnPosY()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(PosY.text, out TextValue))
			{
				SelTransform.position=new Vector3(SelTransform.position.x, TextValue, SelTransform.position.z);
				SetNewTransform();
			}
		}
	}
	public void OnPosZ()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(PosZ.text, out TextValue))
			{
				SelTransform.position=new Vector3(SelTransform.position.x, SelTransform.position.y, TextValue);
				SetNewTransform();
			}
		}
	}

	public void OnRotX()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(RotX.text, out TextValue))
			{
				// Setting one Euler axis reads the other two back from eulerAngles, which Unity
				// may report as a different but equivalent triple.
				SelTransform.eulerAngles=new Vector3(TextValue, SelTransform.eulerAngles.y, SelTransform.eulerAngles.z);
				SetNewTransform();
			}
		}
	}
	public void OnRotY()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(RotY.text, out TextValue))
			{
				SelTransform.eulerAngles=new Vector3(SelTransform.eulerAngles.x, TextValue, SelTransform.eulerAngles.z);
				SetNewTransform();
			}
		}
	}
	public void OnRotZ()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(RotZ.text, out TextValue))
			{
				SelTransform.eulerAngles=new Vector3(SelTransform.eulerAngles.x, SelTransform.eulerAngles.y, TextValue);
				SetNewTransform();
			}
		}
	}

	public void OnScaleX()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(ScaleX.text, out TextValue))
			{
				SelTransform.localScale=new Vector3(TextValue, SelTransform.localScale.y, SelTransform.localScale.z);
				SetNewTransform();
			}
		}
	}
	public void OnScaleY()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(ScaleY.text, out TextValue))
			{
				SelTransform.localScale=new Vector3(SelTransform.localScale.x, TextValue, SelTransform.localScale.z);
				SetNewTransform();
			}
		}
	}
	public void OnScaleZ()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(ScaleZ.text, out TextValue))
			{
				SelTransform.localScale=new Vector3(SelTransform.localScale.x, SelTransform.localScale.y, TextValue);
				SetNewTransform();
			}
		}
	}

	/// <summary>
	/// SelTransform is the selected object's own transform, so these writes reapply values already
	/// set; isStatic is cleared and restored around them.
	/// </summary>
	private void SetNewTransform()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			bool IsStatic=VALNODEXPanelManager.Instance.SelectedObject.isStatic;
			VALNODEXPanelManager.Instance.SelectedObject.isStatic=false;

			VALNODEXPanelManager.Instance.SelectedObject.transform.position=SelTransform.position;
			VALNODEXPanelManager.Instance.SelectedObject.transform.rotation=Quaternion.Euler(SelTransform.eulerAngles);
			VALNODEXPanelManager.Instance.SelectedObject.transform.localScale=SelTransform.localScale;

			VALNODEXPanelManager.Instance.SelectedObject.isStatic=IsStatic;
		}
	}
}
