using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Shear Panel
	/// </summary>
	public interface IInventoryShearPanel : IInventoryMaterial, IMaterialWeight
	{
		/// <summary>
		/// Measured Width of the panel
		/// </summary>
		float ActualWidth { get; set; }
		/// <summary>
		/// Measured Thickness of the Panel
		/// </summary>
		float ActualDepth { get; set; }
		/// <summary>
		/// Nominal height of this on wall framing; wall member plate height that this panel is targeted for
		/// </summary>
		float NominalWallHeight { get; set; }
		/// <summary>
		/// The net unit value of the modeled height of the panel
		/// </summary>
		float NetPanelHeight { get; set; }
		/// <summary>
		/// The net value of the modeled thickness of the panel 
		/// </summary>
		float NetThickness { get; set; }
		/// <summary>
		/// The net value of width of the panel; value used for single component panels
		/// </summary>
		float NetWidth { get; set; }
		/// <summary>
		/// A string based token used on the overall connector plan page to represent additional (ancillary) materials  that is used with the panel
		/// </summary>
		string SupplementalMaterials { get; set; }
		/// <summary>
		/// Is the weight of the material to be included in the total framing weight
		/// </summary>
		float ProductWeight { get; set; }
		/// <summary>
		/// Specifies the ID of the Manufacturer
		/// </summary>
		Guid ManufacturerID { get; }
		/// <summary>
		/// One of three intended uses (tensile, shear, or block) of Shear Wall Panel
		/// </summary>
		UseTypeEnum UseType { get; set; }
		/// <summary>
		/// One of three bearing conditions for bearing plate usage in MTSW
		/// </summary>
		ShearPanelBearingCondition BearingCondition { get; set; }
	}
}
