using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Interfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	#region DisplayGenericBeamLabelSettings Class

	/// <summary>
	/// Display/UI version of the GenericBeamLabelSettings class.
	/// </summary>
	[Serializable]
	public class DisplayGenericBeamLabelSettings : DisplayBeamLabelSettings
	{
		#region Constructor and Initialization

		/// <summary>
		/// Wraps a fresh GenericBeamLabelSettings, so the template and font start from that class's
		/// defaults.
		/// </summary>
		public DisplayGenericBeamLabelSettings()
		{
			ContainedProps = new GenericBeamLabelSettings();
		}

		/// <summary>
		/// Copies the given settings rather than holding them, so edits made through this display
		/// object leave the caller's instance unchanged.
		/// </summary>
		public DisplayGenericBeamLabelSettings(GenericBeamLabelSettings settings)
		{
			ContainedProps = new GenericBeamLabelSettings(settings);
		}

		#endregion
		#region Display Methods

		/// <summary>
		/// Gets an image representing the display version of generic beam label.
		/// Required by the Label Settings Tool.
		/// </summary>
		/// <returns>Image representing the display version of generic beam label.</returns>
		public override System.Drawing.Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("beam.inputBeam.ico");
		}

		/// <summary>
		/// Gets the name of the generic beam label settings, in the current application's
		/// current language. This is the name shown in the display.
		/// Required by the Label Settings Tool.
		/// </summary>
		[BrowsableAttribute(false)]
		public override string DisplayPropertyName
		{
			get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_GenericBeamText); }
		}

		/// <summary>
		/// Gets the name of the type of generic beam label settings, in English.
		/// Required by the Label Settings Tool.
		/// </summary>
		[BrowsableAttribute(false)]
		public override string DisplayPropertyTypeName
		{
			get { return GetType().ToString(); }
		}

		#endregion
		#region Utility Methods

		/// <summary>
		/// Gets a collection of the contained properties.
		/// </summary>
		/// <returns>PropertiesBase collection.</returns>
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProps;
		}

		#endregion
		#region Validation

		/// <summary>
		/// Applies only the shared template checks; no extra validations are requested for generic
		/// beams.
		/// </summary>
		protected override bool IsLabelTemplateValid(string templateString)
		{
			return IsLabelTemplateValid(templateString, AdditionalLabelTemplateValidations.None);
		}
		#endregion

		#region Member Labeling

		/// <summary>
		/// A dictionary associating local language translations with labeling tokens.
		/// </summary>
		public override Dictionary<LabelTemplateToken, string> TokenMapBuilder(Dictionary<LabelTemplateToken, string> externalTokenMap)
		{
			// Dictionary.Add throws on a duplicate key, so the map passed in must not already hold
			// any of these four tokens.
			externalTokenMap.Add(
				new LabelTemplateToken(ExternalLabelingConstants.Ply, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Lbling_TokenName_Ply)),
				InternalLabelingConstants.Ply);

			externalTokenMap.Add(
				new LabelTemplateToken(ExternalLabelingConstants.RoundedLength, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Lbling_TokenName_RoundedLength)),
				InternalLabelingConstants.RoundedLength);

			externalTokenMap.Add(
				new LabelTemplateToken(ExternalLabelingConstants.ExactLength, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Lbling_TokenName_ExactLength)),
				InternalLabelingConstants.ExactLength);

			externalTokenMap.Add(
				new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Lbling_TokenName_ReleaseGroupLabel)),
				InternalLabelingConstants.ReleaseGroupLabel);

			// Returns the same dictionary it was given, with the added entries, rather than a new
			// one.
			return externalTokenMap;
		}

		#endregion
	}
	#endregion
}
