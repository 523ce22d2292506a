/*
 * Mirrors the transform of the object selected in VALNODEXPanelManager into nine input fields and
 * applies typed values back to that object. Update caches the selected transform in SelTransform
 * and refills the fields only when the selection changes, so moves of the object made elsewhere
 * are not shown until the selection changes again. With no selection it writes "0" into every
 * field each frame. The nine On* handlers each parse one field, replace one component of position,
 * Euler rotation or localScale on SelTransform, and then call SetNewTransform, which rewrites the
 * whole transform with isStatic briefly cleared.
 */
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
	/// <summary>
	/// Position fields show world position, rotation fields world Euler angles and scale fields
	/// localScale, matching what the On* handlers write.
	/// </summary>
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
		// Select triggers are only wired for a FirstPerson actor; for other actors EditedField is
		// never set, so only focus guards the fields.
		if(VALNODEXConfigManager.Instance.actorType==ActorType.FirstPerson)
		{
			// Each of the nine blocks adds a new EventTrigger whose Select entry passes its own
			// field's GameObject to OnSelectField.
			EventTrigger PosXTrigger = PosX.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry posXEntry = new EventTrigger.Entry ();
			posXEntry.eventID = EventTriggerType.Select;
			posXEntry.callback.AddListener( ( data ) => { OnSelectField(PosX.gameObject); } );
			PosXTrigger.triggers.Add(posXEntry);

			EventTrigger PosYTrigger = PosY.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry posYEntry = new EventTrigger.Entry ();
			posYEntry.eventID = EventTriggerType.Select;
			posYEntry.callback.AddListener( ( data ) => { OnSelectField(PosY.gameObject); } );
			PosYTrigger.triggers.Add(posYEntry);

			EventTrigger PosZTrigger = PosZ.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry posZEntry = new EventTrigger.Entry ();
			posZEntry.eventID = EventTriggerType.Select;
			posZEntry.callback.AddListener( ( data ) => { OnSelectField(PosZ.gameObject); } );
			PosZTrigger.triggers.Add(posZEntry);

			EventTrigger RotXTrigger = RotX.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry rotXEntry = new EventTrigger.Entry ();
			rotXEntry.eventID = EventTriggerType.Select;
			rotXEntry.callback.AddListener( ( data ) => { OnSelectField(RotX.gameObject); } );
			RotXTrigger.triggers.Add(rotXEntry);

			EventTrigger RotYTrigger = RotY.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry rotYEntry = new EventTrigger.Entry ();
			rotYEntry.eventID = EventTriggerType.Select;
			rotYEntry.callback.AddListener( ( data ) => { OnSelectField(RotY.gameObject); } );
			RotYTrigger.triggers.Add(rotYEntry);

			EventTrigger RotZTrigger = RotZ.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry rotZEntry = new EventTrigger.Entry ();
			rotZEntry.eventID = EventTriggerType.Select;
			rotZEntry.callback.AddListener( ( data ) => { OnSelectField(RotZ.gameObject); } );
			RotZTrigger.triggers.Add(rotZEntry);

			EventTrigger ScaleXTrigger = ScaleX.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry scaleXEntry = new EventTrigger.Entry ();
			scaleXEntry.eventID = EventTriggerType.Select;
			scaleXEntry.callback.AddListener( ( data ) => { OnSelectField(ScaleX.gameObject); } );
			ScaleXTrigger.triggers.Add(scaleXEntry);

			EventTrigger ScaleYTrigger = ScaleY.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry scaleYEntry = new EventTrigger.Entry ();
			scaleYEntry.eventID = EventTriggerType.Select;
			scaleYEntry.callback.AddListener( ( data ) => { OnSelectField(ScaleY.gameObject); } );
			ScaleYTrigger.triggers.Add(scaleYEntry);

			EventTrigger ScaleZTrigger = ScaleZ.gameObject.AddComponent<EventTrigger> ();
			EventTrigger.Entry scaleZEntry = new EventTrigger.Entry ();
			scaleZEntry.eventID = EventTriggerType.Select;
			scaleZEntry.callback.AddListener( ( data ) => { OnSelectField(ScaleZ.gameObject); } );
			ScaleZTrigger.triggers.Add(scaleZEntry);
		}
	}

	/// <summary>
	/// Field last selected through the Select triggers; cleared whenever the selection changes.
	/// </summary>
	private GameObject EditedField;
	/// <summary>
	/// Transform of the selection as last seen by Update. Comparing against it is the only check
	/// that detects a new selection, and nulling it in the no-selection branch is what makes the
	/// next selection refill the fields.
	/// </summary>
	private Transform SelTransform;
	private bool NeedUpdate;
	

	// Update is called once per frame
	void Update ()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			if(SelTransform!=VALNODEXPanelManager.Instance.SelectedObject.transform)
			{

				SelTransform=VALNODEXPanelManager.Instance.SelectedObject.transform;
				// An edit of the previous selection is over.
				EditedField=null;

				// Skips a field that has focus, so a half-typed value is not replaced.
				if(!PosX.isFocused && PosX.gameObject != EditedField)
				{
					// "##0.###" keeps at most three decimals and drops trailing zeros: 1.23456
					// becomes "1.235", 12.5 becomes "12.5" and 0 becomes "0". Both this ToString
					// and float.TryParse in the handlers use the current culture, so the decimal
					// separator matches in both directions.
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
					// Unity reports eulerAngles in the range 0 to 360, so a rotation of -90
					// degrees shows as "270".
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

	/// <summary>
	/// Called by the Select triggers added in Start; it only records which field is being edited,
	/// for the checks in Update.
	/// </summary>
	public void OnSelectField(GameObject TextObject)
	{
		EditedField=TextObject;
	}
	/// <summary>
	/// Text that float.TryParse rejects, such as "abc", leaves the object unchanged. Otherwise only
	/// x is replaced, and y and z are kept from SelTransform, the transform cached by the last
	/// Update. The other eight handlers follow the same pattern.
	/// </summary>
	public void OnPosX()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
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

	/// <summary>
	/// Rotation handlers replace one Euler angle and write all three back; Unity may store an
	/// equivalent rotation, so reading eulerAngles back need not return the typed numbers.
	/// </summary>
	public void OnRotX()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			float TextValue;
			if(float.TryParse(RotX.text, out TextValue))
			{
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

	/// <summary>
	/// Scale handlers write localScale, so the value is relative to the parent; a typed 0 is
	/// accepted as is.
	/// </summary>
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
	/// Rewrites position, rotation and localScale of the selected object from SelTransform.
	/// isStatic is saved, cleared for the writes and then restored, so the object's static flag
	/// ends as it started.
	/// </summary>
	private void SetNewTransform()
	{
		if(VALNODEXPanelManager.Instance!=null && VALNODEXPanelManager.Instance.SelectedObject!=null)
		{
			bool IsStatic=VALNODEXPanelManager.Instance.SelectedObject.isStatic;
			VALNODEXPanelManager.Instance.SelectedObject.isStatic=false;

			VALNODEXPanelManager.Instance.SelectedObject.transform.position=SelTransform.position;
			// Rotation is rebuilt from the Euler angles with Quaternion.Euler rather than copied
			// as a quaternion.
			VALNODEXPanelManager.Instance.SelectedObject.transform.rotation=Quaternion.Euler(SelTransform.eulerAngles);
			VALNODEXPanelManager.Instance.SelectedObject.transform.localScale=SelTransform.localScale;

			VALNODEXPanelManager.Instance.SelectedObject.isStatic=IsStatic;
		}
	}
}
