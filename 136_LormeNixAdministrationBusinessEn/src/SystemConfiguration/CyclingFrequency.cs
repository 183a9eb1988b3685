/*
 * Lists the cycling frequencies, from None at 0 to Quarter at 5; Quarter comes after Year, not
 * Month.
 */
using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Cycling frequency.
	/// </summary>
	public enum CyclingFrequency
	{
		None,
		MaxNumber,
		Day,
		Month,
		Year,
		Quarter
	}
}
