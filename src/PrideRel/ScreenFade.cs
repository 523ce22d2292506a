using UnityEngine;

namespace PrideRel
{
	/// <summary>
	/// The camera's fade-out, which the world loading starts with OnFadeOut; nothing is drawn.
	/// </summary>
	public class ScreenFade : MonoBehaviour
	{
		public void OnFadeOut()
		{
		}
	}
}
