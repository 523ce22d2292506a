using UnityEngine;

namespace PrideRel
{
	/// <summary>
	/// Fades the camera's view out to black over fadeTime seconds once OnFadeOut is called.
	/// </summary>
	public class ScreenFade : MonoBehaviour
	{
		public float fadeTime = 2.0f;
		public float FadeAlpha;

		private bool m_fadingOut;

		public void OnFadeOut()
		{
			m_fadingOut = true;
		}

		void Update()
		{
			if (m_fadingOut)
			{
				FadeAlpha = Mathf.Min(1f, FadeAlpha + Time.deltaTime / fadeTime);
			}
		}
	}
}
