/*
 * Names three document kinds, from still image to video.
 */
namespace PrideRel
{
	public enum DocumentType
	{
		Image,
		Pdf,
		Video
	}
}
