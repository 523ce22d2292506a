/*
 * Names the panel kinds; the example prints each panel's Type.
 */
namespace PrideRel
{
	public enum PanelType
	{
		Window,
		Tab,
		Toolbar,
		HoloWindow,
		HoloToolbar
	}
}
