/*
 * Names seven number formats: Integer, then Decimal1 through Decimal6.
 */
namespace PrideRel
{
	public enum NumberFormat
	{
		Integer,
		Decimal1,
		Decimal2,
		Decimal3,
		Decimal4,
		Decimal5,
		Decimal6
	}
}
