/*
 * Keeps five thin box colliders on this object sized to enclose a rectangle centred on it: four
 * walls and a floor, plus an optional horizon plane at floor level. Reset removes every
 * BoxCollider. OnValidate runs in the editor when values change; it adds any collider that is
 * missing and resizes them all from the dimension fields.
 */
using UnityEngine;

public class MetaverseDelimiterController : MonoBehaviour {

	[Header("Delimiters")]
	[SerializeField] private BoxCollider NordCollider;
	[SerializeField] private BoxCollider EastCollider;
	[SerializeField] private BoxCollider SouthCollider;
	[SerializeField] private BoxCollider WestCollider;
	[SerializeField] private BoxCollider GroundCollider;

	[SerializeField] private GameObject HorizonPlane;

	[Header("Dimensions")]
	public float limitHeight = 20.0f;
	public float AreaWidth = 50.0f;
	public float AreaHeight = 50.0f;
	public float GroundAltitude = -10.0f;
	public bool HasHorizonPlane = true;
	public float HorizonSize = 1000.0f;

	//METHODS--------------------------------------------------
	private void Reset() {
		// Removes every BoxCollider on the object, including ones these fields don't reference.
		// The fields then compare equal to null, so the next OnValidate adds five fresh ones.
		BoxCollider[] components = gameObject.GetComponents<BoxCollider>();
		for (int i = 0; i < components.Length; i++)
		{
			DestroyImmediate(components[i]);
		}
		
	}

	void OnValidate() {

		if (NordCollider == null)
		{
			NordCollider = gameObject.AddComponent<BoxCollider>();
		}

		if (EastCollider == null)
		{
			EastCollider = gameObject.AddComponent<BoxCollider>();
		}

		if (SouthCollider == null)
		{
			SouthCollider = gameObject.AddComponent<BoxCollider>();
		}

		if (WestCollider == null)
		{
			WestCollider = gameObject.AddComponent<BoxCollider>();
		}

		if (GroundCollider == null)
		{
			GroundCollider = gameObject.AddComponent<BoxCollider>();
		}

		// Walls are 0.1 thick and moved outward by half that, so their inner faces lie on the area
		// edge. With AreaWidth 50, the east wall is centred at x 25.05 and spans 25.0 to 25.1.
		// With the defaults, the wall centre y is -10 + 10 = 0, so the walls span -10 to 10.
		NordCollider.size = new Vector3(AreaWidth, limitHeight, 0.1f);
		NordCollider.center = new Vector3( 0.0f, GroundAltitude + limitHeight / 2, AreaHeight / 2 + 0.05f );
		EastCollider.size = new Vector3(0.1f, limitHeight, AreaHeight);
		EastCollider.center = new Vector3( AreaWidth / 2 + 0.05f, GroundAltitude + limitHeight / 2, 0.0f );
		SouthCollider.size = new Vector3(AreaWidth, limitHeight, 0.1f);
		SouthCollider.center = new Vector3( 0.0f, GroundAltitude + limitHeight / 2, -AreaHeight / 2 - 0.05f );
		WestCollider.size = new Vector3(0.1f, limitHeight, AreaHeight);
		WestCollider.center = new Vector3( -AreaWidth / 2 - 0.05f, GroundAltitude + limitHeight / 2, 0.0f );
		GroundCollider.size = new Vector3(AreaWidth, 0.1f, AreaHeight);
		// The floor's top face lies at GroundAltitude.
		GroundCollider.center = new Vector3( 0.0f, GroundAltitude - 0.05f, 0.0f );

		if(HorizonPlane != null) {
			HorizonPlane.SetActive(HasHorizonPlane);
			if(HasHorizonPlane) {
				HorizonPlane.transform.position = new Vector3( 0.0f, GroundAltitude - 0.05f, 0.0f );
				// Dividing by 10 gives the default HorizonSize of 1000 an X and Z scale of 100.
				HorizonPlane.transform.localScale = new Vector3( HorizonSize / 10.0f, 1.0f, HorizonSize / 10.0f );
			}
		}
	}

	void Update () {
	
	}
}
