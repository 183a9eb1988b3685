using System;
using System.Collections.Generic;
using System.ComponentModel;

using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Display/UI version of the CappingPlateLabelSettings class.
	/// </summary>
	[Serializable]
	public class DisplayCappingPlateLabelSettings : DisplayLabelSettingsBase
	{
		#region Location

		/// <summary>
		/// Gets whether or not the location can be either left or right of a member.
		/// </summary>
		[BrowsableAttribute(false)]
		public override bool LocationLeftRight
		{
			get
			{
				// Left and right positions apply only when the label is not centered along the
				// member. This reads the contained settings, so it needs ContainedProps to be a
				// CappingPlateLabelSettings.
				return CappingPlateLabelSettings.LabelLocationAlongMember != LabelLocationAlongMember.Center;
			}
		}

		/// <summary>
		/// Gets a value indicating whether or not a display label location can be selected.
		/// </summary>
		[BrowsableAttribute(false)]
		public override bool DisplayLabelLocation
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Template Override

		/// <summary>
		/// Converts between the user-visible template and the stored internal template through the
		/// token collection for this object. The set converts external tokens to internal ones
		/// before storing, so ContainedProps.Template always holds internal tokens.
		/// </summary>
		[SortHint(1)]
		[CategorySortHint(LocalizedStrings.Strings.ID.STRID_LabelingCategory_Content, 10)]
		[LocDisplayName(LocalizedStrings.Strings.ID.STRID_Expression__DisplayName)]
		[LocDescription(LocalizedStrings.Strings.ID.STRID_LblSttngs_Template_Description)]
		public override DisplayLabelTemplateBuilder DisplayTemplate
		{
			get
			{
				return new DisplayLabelTemplateBuilder(ContainedProps.Template, LabelTemplateTokenCollectionFactory.NewInstance(this));
			}

			set
			{
				// A null value would throw here, because value.Template is read without a check.
				ContainedProps.Template = LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
			}
		}

		#endregion

		#region Token Map

		[BrowsableAttribute(false)]
		public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
		{
			get
			{
				// The base map is extended here by a virtual builder, so subclasses can change the
				// capping plate tokens by overriding TokenMapBuilder.
				Dictionary<LabelTemplateToken, string> externalTokenMap = base.ExternalTokenMap;
				return this.TokenMapBuilder(externalTokenMap);
			}
		}

		/// <summary>
		/// Adds the capping plate tokens to the given map and returns the same instance. Add throws
		/// if the map already holds any of these keys.
		/// </summary>
		public virtual Dictionary<LabelTemplateToken, string> TokenMapBuilder(Dictionary<LabelTemplateToken, string> externalTokenMap)
		{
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
				new LabelTemplateToken(ExternalLabelingConstants.Material, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Lbling_TokenName_Material)),
				InternalLabelingConstants.Material);

			externalTokenMap.Add(
				new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Lbling_TokenName_ReleaseGroupLabel)),
				InternalLabelingConstants.ReleaseGroupLabel);

			// The associated beam name is built by inserting the localized word for beam into the
			// localized format for an associated object.
			externalTokenMap.Add(
				new LabelTemplateToken(ExternalLabelingConstants.AssociatedBeam, string.Format(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Lbling_TokenName_AssocObj), LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Lbling_TokenValue_Beam))),
				InternalLabelingConstants.AssociatedBeam);

			return externalTokenMap;
		}

		#endregion

		#region Contructor

		/// <summary>
		/// Sets ContainedProps in the constructor, so the properties that read it can rely on it
		/// never being null after construction.
		/// </summary>
		public DisplayCappingPlateLabelSettings()
		{
			ContainedProps = new CappingPlateLabelSettings();
		}

		public DisplayCappingPlateLabelSettings(CappingPlateLabelSettings settings)
		{
			ContainedProps = new CappingPlateLabelSettings(settings);
		}

		#endregion
		#region Display Function Methods

		/// <summary>
		/// Gets an image representing the display version of capping plate label.
		/// Required by the Label Settings Tool.
		/// </summary>
		/// <returns>Image representing the display version of capping plate label.</returns>
		public override System.Drawing.Image GetDisplayImage()
		{
			// Uses the same icon as the beam label settings.
			return ImageArchiveCustom.GetCommonImage("beam.inputBeam.ico");
		}

		/// <summary>
		/// Gets the name of the capping plate label settings, in the current application's
		/// current language. This is the name shown in the display.
		/// Required by the Label Settings Tool.
		/// </summary>
		[BrowsableAttribute(false)]
		public override string DisplayPropertyName
		{
			get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STRID_Capping_Plate); }
		}

		/// <summary>
		/// Gets the name of the type of capping plate label settings, in English.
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

		/// <summary>
		/// Returns a strongly typed copy of the object
		/// </summary>
		[BrowsableAttribute(false)]
		public CappingPlateLabelSettings CappingPlateLabelSettings
		{
			// The value is null if ContainedProps holds a type other than
			// CappingPlateLabelSettings. It returns the contained instance itself, not a copy.
			get { return ContainedProps as CappingPlateLabelSettings; }
		}

		#endregion
	}
}
