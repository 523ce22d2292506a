/*
 * Names the two account kinds; the example's settings file picks Normal.
 */
namespace PrideRel
{
	public enum AccountType
	{
		Normal,
		Supervisor
	}
}
