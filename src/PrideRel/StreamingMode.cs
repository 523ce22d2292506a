/*
 * Names the two streaming modes a value can take.
 */
namespace PrideRel
{
	public enum StreamingMode
	{
		Online,
		Direct
	}
}
