/*
 * Names panel states; the example lists panels in Opened as open.
 */
namespace PrideRel
{
	public enum PanelState
	{
		Closed,
		Opened,
		Disabled
	}
}
