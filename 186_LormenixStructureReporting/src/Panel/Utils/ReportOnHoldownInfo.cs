using Daldaren.ServiceInterfaces.Panel.Holdowns;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.Commonwall.Enums;
using LormeNix.Utilities;
using Daldaren.Entity;
using Daldaren.Entity.WoodWallUtilities.Holdowns;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	/// <summary>
	/// This can be used for adding Holdown Information to the report
	/// </summary>
	public interface IReportOnHoldownInfo : IDataRow
	{
		/// <summary>
		/// Set on rows that describe a holdown, so report sections can pick them out from other
		/// rows.
		/// </summary>
		bool IsHoldown { get; set; }
		string HoldownMaterial { get; set; }
		
		bool HoldownMirrored { get; set; }
		string HoldownLocation { get; set; }
		/// <summary>
		/// Vertical placement and clearance are distances.
		/// </summary>
		float HoldownVerticalOffset { get; set; }
		float HoldownMinimumClearance { get; set; }

		/// <summary>
		/// Studs placed beside the holdown and across from it are set separately, each with its own
		/// ply count.
		/// </summary>
		bool HoldownPlaceAdjacentStuds { get; set; }
		int HoldownAdjacentStudPlies { get; set; }
		string HoldownAdjacentStudMaterial { get; set; }
		bool HoldownPlaceOppositeStuds { get; set; }
		int HoldownOppositeStudPlies { get; set; }
	}

	/// <summary>
	/// This can be used for adding Holdown Information with install dimension to the report
	/// </summary>
	public interface IReportOnHoldownInstallDimensionInfo: IReportOnHoldownInfo
	{
		/// <summary>
		/// Install position of the holdown, on top of the common holdown fields.
		/// </summary>
		float HoldownInstallDimension { get; set; }
	}

	/// <summary>
	/// This can be used for adding Holdown Information with pricing to the report
	/// </summary>
	public interface IReportOnHoldownPricingInfo: IReportOnHoldownInfo
	{
		/// <summary>
		/// Cost of a single holdown piece.
		/// </summary>
		float HoldownPieceCostPrice { get; set; }
	}

}
