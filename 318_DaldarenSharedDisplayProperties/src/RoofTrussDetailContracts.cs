using System;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The settings of one roof truss detail (heel, bearing, pocket, zone, ...): a copy of its own
	/// kind, and whether another detail's settings give the same detail.
	/// </summary>
	public interface IRoofTrussDetailProperty
	{
		IRoofTrussDetailProperty Copy();

		bool SameDetailProperties(object obj);
	}

	/// <summary>
	/// The grid wrapper of a roof truss detail, holding the detail's settings.
	/// </summary>
	public interface IDisplayRoofTrussDetailProperty
	{
		IRoofTrussDetailProperty ContainedDetailProperties { get; }
	}

	/// <summary>
	/// The job's settings of one kind of roof truss detail, kept per truss type: the detail
	/// settings for a truss type's entity type id.
	/// </summary>
	public interface IRoofTrussDetailSettings
	{
		IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID);
	}
}

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// A speed web zone's grid wrapper: whether another gives the same zone.
	/// </summary>
	public interface IDisplaySpeedWebZoneProperties
	{
		bool AreSame(IDisplaySpeedWebZoneProperties other);
	}

	/// <summary>
	/// Makes a speed web zone's grid wrapper from a zone's settings, or from the job's settings
	/// of a truss type.
	/// </summary>
	public interface IDisplaySpeedWebZonePropertiesFactory
	{
		LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties(LormeNix.ModeledTruss.ISpeedWebZoneProperties speedWebZoneProperties);

		LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties(IPropertiesContainer<LormeNix.Settings.ICommonJobSettings> settingsContainer, Guid entityTypeID);
	}

	/// <summary>
	/// A heel detail's grid wrapper: takes the heel member away, or takes new heel settings.
	/// </summary>
	public interface IDisplayHeelDetailProperties
	{
		void DeleteHeelMember();

		void UpdateHeelDetailProperties(HeelDetailProperties DetailProperties);
	}
}

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Job settings of an older kind, replaced by settings of another type that they make.
	/// </summary>
	public interface ILegacyJobSettings
	{
		Type ReplacementJobSettingsType { get; }

		LormeNix.DisplayProperties.DisplayPropertiesBase CreateReplacementJobsSettings();
	}

	/// <summary>
	/// Makes the grid wrappers of the roof truss details (overhang, northlight overhang, heel)
	/// from their settings, under the categories and sort hints given.
	/// </summary>
	public interface IRoofTrussDetailPropertiesFactory
	{
		LormeNix.DisplayProperties.DisplayPropertiesBase CreateOverhangDetailDisplayProperties(LormeNix.DisplayProperties.PropertiesBase baseProperties, int categorySortHint, Daldaren.LocalizedStrings.Strings.ID variablesCategoryName, int variablesSortHint);

		LormeNix.DisplayProperties.DisplayPropertiesBase CreateNorthlightOverhangDetailDisplayProperties(LormeNix.DisplayProperties.PropertiesBase baseProperties, int categorySortHint, Daldaren.LocalizedStrings.Strings.ID variablesCategoryName, int variablesSortHint);

		LormeNix.DisplayProperties.DisplayPropertiesBase CreateHeelDetailDisplayProperties(LormeNix.DisplayProperties.PropertiesBase baseProperties, int categorySortHint, Daldaren.LocalizedStrings.Strings.ID variablesCategoryName, int variablesSortHint, Daldaren.LocalizedStrings.Strings.ID materialsCategoryName, int materialsCategorySortHint);
	}
}

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The job's settings of one kind of truss end detail (heel, overhang, pitch break, tie down,
	/// bearing support, ...).
	/// </summary>
	public interface IEndDetailSettings
	{
	}

	/// <summary>
	/// Which kind of truss a detail factory makes details for.
	/// </summary>
	public enum DetailFactoryType
	{
		Default,
		RoofTruss,
		Floor
	}
}

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The grid wrapper of a truss end detail (its properties or its settings) as a descriptive
	/// truss shows it.
	/// </summary>
	public interface IDisplayDescriptiveEndTrussDetailProperty
	{
	}
}
