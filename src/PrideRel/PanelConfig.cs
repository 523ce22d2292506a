using UnityEngine;

namespace PrideRel
{
	/// <summary>
	/// A panel's start state and placement in the holoboard and the flat UI.
	/// </summary>
	public class PanelConfig
	{
		public bool IsActive;
		public Vector3 HoloPos;
		public Vector2 FlatPos;
		public Vector2 Dim;
	}
}
