using UnityEngine;

///<summary>
/// Lets the CurvedLineRenderer know that it should update when the transform is updated.
/// This component is required on all children of the CurvedLineRenderer
///</summary>
public class CurvedLinePoint : MonoBehaviour
{
	[HideInInspector]
	public bool showGizmo = true;
	[HideInInspector]
	public float gizmoSize = 0.1f;
	[HideInInspector]
	public Color gizmoColor = new Color(1f, 0f, 0f, 0.5f);
	
	//Draw the handle using Gizmos
	void OnDrawGizmos()
	{
		if (showGizmo)
		{
			Gizmos.color = gizmoColor;
			Gizmos.DrawSphere(transform.position, gizmoSize);
		}
	}
	
	//Make sure the CurvedLineRenderer updates when things are changed
	void OnDrawGizmosSelected()
	{
		// Needs a parent; a point at the root throws here.
		CurvedLineRenderer _curvedLineRenderer = transform.parent.GetComponent<CurvedLineRenderer>();
		
		if (_curvedLineRenderer != null)
		{
			_curvedLineRenderer.Update();
		}
	}
}
