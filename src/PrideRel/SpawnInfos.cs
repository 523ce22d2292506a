namespace PrideRel
{
	/// <summary>
	/// Where an actor spawns: spawn point StartIndex, or a random one from StartIndex to EndIndex.
	/// </summary>
	public struct SpawnInfos
	{
		public SpawnMode spawnMode;
		public int StartIndex;
		public int EndIndex;
	}
}
