using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	#region DisplayGenericBeamMultiFamilyLabelSettings Class

	/// <summary>
	/// Display/UI version of the GenericBeamMultiFamilyLabelSettings class.
	/// Represents a settings for a generic beam multifamily label that includes hold-down information.
	/// </summary>
	[Serializable]
	public class DisplayGenericBeamMultiFamilyLabelSettings : DisplayGenericBeamLabelSettings
	{
		#region Construction and Initialization

		/// <summary>
		/// The base constructor first creates a GenericBeamLabelSettings; it is then replaced here
		/// so the multifamily defaults apply.
		/// </summary>
		public DisplayGenericBeamMultiFamilyLabelSettings()
		{
			ContainedProps = new GenericBeamMultiFamilyLabelSettings();
		}

		/// <summary>
		/// Replaces the contained properties with a copy of the given settings, so the caller's
		/// instance is never modified.
		/// </summary>
		public DisplayGenericBeamMultiFamilyLabelSettings(GenericBeamMultiFamilyLabelSettings settings)
		{
			ContainedProps = new GenericBeamMultiFamilyLabelSettings(settings);
		}

		#endregion

		#region Category

		/// <summary>
		/// Gets the LabelSettingCategory that the label setting type is part of.
		/// Required by the Label Settings Tool.
		/// </summary>
		public override LabelSettingCategory LabelCategory
		{
			// Groups these settings with the hold-down labels rather than with the other beam
			// labels.
			get { return LabelSettingCategory.Entity; }
		}

		#endregion

		#region Token Map

		/// <summary>
		/// Gets a collection of externally-visible tokens and their local language strings.
		/// </summary>
		[BrowsableAttribute(false)]
		public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
		{
			get
			{
				// Starts from the base map, which already holds the generic beam tokens, and then
				// adds the tokens specific to hold-downs.
				Dictionary<LabelTemplateToken, string> externalTokenMap = base.ExternalTokenMap;

				// Add throws if any of these tokens already appears in the base map, so each token
				// must be unique across the class hierarchy.
				externalTokenMap.Add(
					new LabelTemplateToken(ExternalLabelingConstants.ReferenceUnitName, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_LabelingTokenName_ReferenceUnitName)),
					InternalLabelingConstants.ReferenceUnitName);

				externalTokenMap.Add(
					new LabelTemplateToken(ExternalLabelingConstants.ObjectLabel, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_LabelingTokenName_ObjectLabel)),
					InternalLabelingConstants.ObjectLabel);
			
				externalTokenMap.Add(
					new LabelTemplateToken(ExternalLabelingConstants.BaseUnitName, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_LabelingTokenName_BaseUnitName)),
					InternalLabelingConstants.BaseUnitName);

				externalTokenMap.Add(
					new LabelTemplateToken(ExternalLabelingConstants.LevelFromReference, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_LabelingTokenName_LevelFromReference)),
					InternalLabelingConstants.LevelFromReference);
					
				return externalTokenMap;
			}
		}

		#endregion

	}
	#endregion
}
