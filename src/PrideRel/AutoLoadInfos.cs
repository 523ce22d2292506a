namespace PrideRel
{
	/// <summary>
	/// The world loaded right after login, when on.
	/// </summary>
	public struct AutoLoadInfos
	{
		public bool on;
		public string SceneName;
	}
}
