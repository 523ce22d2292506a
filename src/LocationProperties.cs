/*
 * Represents one location marker. SetLocationName puts the name on the label and on the
 * GameObject, SetLocationPosition moves the object, and SetLocationVisibility toggles its icon.
 * The getters read the live transform position and the label text, so they report the object's
 * current state rather than the values last passed in.
 */
using UnityEngine;
using PrideRel;

public class LocationProperties : MonoBehaviour
{
	private Vector3 LocationTargetPos;
	private float LocationTargetSpawnOffset;
	private string LocationDisplayName;
	private bool ShowGizmo;
	[SerializeField] public GameObject IconLocationTag;
	[SerializeField] public TypogenicText LocationName;

	public void SetLocationPosition(Vector3 newPos)
	{
		LocationTargetPos = newPos;
		this.gameObject.transform.position = newPos;
	}
	public Vector3 GetLocationPosition()
	{
		return this.gameObject.transform.position;
	}

	public void SetLocationName(string newName)
	{
		LocationDisplayName = newName;
		LocationName.Text = newName;
		this.gameObject.name = newName;
	}
	public string GetLocationName()
	{
		return LocationName.Text;
	}

	public void SetLocationVisibility(bool visible)
	{
		ShowGizmo = visible;
		IconLocationTag.SetActive(visible);
	}

}
