/*
 * Names what a cycling frequency belongs to, valued by declared position from NumberingSystem at 0
 * to Structure at 7.
 */
using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Cycling frequency owner.
	/// </summary>
	public enum CyclingFrequencyOwner
	{
		NumberingSystem,
		Business,
		Facility,
		Customer,
		SalesPerson,
		Project,
		OrderTransaction,
		Structure
	}
}
