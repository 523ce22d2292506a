/*
 * Names the viewer kinds; the example's settings file picks DesktopClassic.
 */
namespace PrideRel
{
	public enum ViewerType
	{
		DesktopClassic,
		DesktopAR,
		Vive,
		Oculus,
		OculusMobile,
		CastAR,
		MobileVR,
		MobileAR,
		MobileARStereo,
		CardboardMain
	}
}
