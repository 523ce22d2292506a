/*
 * Names the viewer UI kinds, with None as the first value.
 */
namespace PrideRel
{
	public enum ViewerUIType
	{
		None,
		Flat,
		Holoboard
	}
}
