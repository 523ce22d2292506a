/*
 * Names the two spawn modes a value can take.
 */
namespace PrideRel
{
	public enum SpawnMode
	{
		Point,
		Random
	}
}
