using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Shear Wall Panel
	/// </summary>
	public interface IShearPanel : IMaterial, IMaterialWeight
	{
		/// <summary>
		/// Nominal height of this on wall framing; wall member plate height that this panel is targeted for
		/// </summary>
		float NominalWallHeight { get; }
		/// <summary>
		/// The net unit value of the modeled height of the panel
		/// </summary>
		float NetPanelHeight { get; }
		/// <summary>
		/// The net value of the modeled thickness of the panel 
		/// </summary>
		float NetThickness { get; }
		/// <summary>
		/// The net value of width of the panel; value used for single component panels
		/// </summary>
		float NetWidth { get; }
		/// <summary>
		/// A string based token used on the overall connector plan page to represent additional (ancillary) materials  that is used with the panel
		/// </summary>
		string SupplementalMaterials { get; }
		/// <summary>
		/// Specifies the ID of the Manufacturer
		/// </summary>
		Guid ManufacturerID { get; }
		/// <summary>
		/// One of three intended uses (tensile, shear, or block) of Shear Wall Panel
		/// </summary>
		UseTypeEnum UseType { get; }
		/// <summary>
		/// One of three bearing conditions for bearing plate usage in MTSW
		/// </summary>
		ShearPanelBearingCondition BearingCondition { get; }

	}
}
