namespace PrideRel
{
	/// <summary>
	/// Mobile VR rig: tracked like the headset rig.
	/// </summary>
	public class VALNODEXCameraDive : VALNODEXCameraOculus
	{
	}
}
