using LormeNix.Common;
using LormeNix.EngineeringApp;
using LormeNix.EngineeringInterfaces;
using LormeNix.PlateSettings.Objects;

namespace LormeNix.Utilities.Defaults
{
	/// <summary>
	/// Supplies plating settings for one design standard. The Almedex methods take no organization,
	/// while the others take an organization to resolve its settings.
	/// </summary>
	public interface IDesignStandardBasedSettingsManager
	{
		#region Public Properties

		DesignStandard DesignStandard { get; }

		MinimumGroupList<float> GetAlmedexDefinedMinimumBites();

		MinimumGroupList<MinimumPlateSize> GetAlmedexDefinedMinimumPlateSizes();

		MinimumGroupList<float> GetMinimumBites(IOrganization org);

		MinimumGroupList<MinimumPlateSize> GetMinimumPlateSizes(IOrganization org);

		JointTypeDefaults[] GetPlatingJointTypeDefaults(IOrganization org);

		JointTypeRules[] GetPlatingJointTypeRules();

		PlatingRules GetPlatingRules(IOrganization org);

		CustomJointLocations GetCustomJointSettings(IOrganization org);

		#endregion Public Properties
	}
}
