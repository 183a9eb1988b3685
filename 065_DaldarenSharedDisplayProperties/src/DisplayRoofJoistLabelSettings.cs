using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayRoofJoistLabelSettings : DisplayLabelSettingsBase
	{
		public DisplayRoofJoistLabelSettings()
		{
			base.ContainedProps = new RoofJoistLabelSettings();
		}

		public DisplayRoofJoistLabelSettings(RoofJoistLabelSettings settings)
		{
			base.ContainedProps = new RoofJoistLabelSettings(settings);
		}

		/// <summary>
		/// Label category
		/// </summary>
		[Browsable(false)]
		public override LabelSettingCategory LabelCategory
		{
			get
			{
				return LabelSettingCategory.Joist;
			}
		}

		/// <summary>
		/// External Tokens to be mapped to Private Tokens for Label formats
		/// </summary>
		[Browsable(false)]
		public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
		{
			get
			{
				// Entries are added to the map returned by the base class, so keys here must not
				// repeat base tokens or Add throws.
				Dictionary<LabelTemplateToken, string> externalTokenMap = base.ExternalTokenMap;

				#region unique to Roof Joist
				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.RoundedLength, Strings.Text(UIStrings.ColheaderRoundedLength)), InternalLabelingConstants.RoundedLength);
				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ExactLength, Strings.Text(UIStrings.ColLabelExactLength)), InternalLabelingConstants.ExactLength);
				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Ply, Strings.Text(UIStrings.ColheaderPly)), InternalLabelingConstants.Ply);
				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Material, Strings.Text(UIStrings.ColHeaderMaterial)), InternalLabelingConstants.Material);
				// The set number token exists only in the Daldaren configuration, so templates
				// using it will not map in other configurations.
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Daldaren))
				{
					externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.SetNumber, Strings.Text(UIStrings.ColHeaderSetNumber)), InternalLabelingConstants.SetNumber);
				}
				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, Strings.Text(UIStrings.ColHeaderReleaseGroupLabel)), InternalLabelingConstants.ReleaseGroupLabel);
				#endregion

				return externalTokenMap;
			}
		}

		/// <summary>
		/// Gets the display image used to represent the its configured settings
		/// </summary>
		/// <returns>Returns an image to represent the settings</returns>
		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("roofjoist.inputRoofJoist.ico");
		}


		/// <summary>
		/// Name 
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return GetType().ToString();
			}
		}

		/// <summary>
		/// Name for UI
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.MenuItemRoofJoistGeneratorCommand);
			}
		}

		public override PropertiesBase GetBaseProperties()
		{
			return base.ContainedProps;
		}

		/// <summary>
		/// The name says beam but the value is the contained joist label settings; null if
		/// ContainedProps is some other type.
		/// </summary>
		private RoofJoistLabelSettings RoofBeamLabelSettings
		{
			get
			{
				return ContainedProps as RoofJoistLabelSettings;
			}
		}

		#region dynamic browsable stuff
		[Browsable(false)]
		public override bool LocationLeftRight
		{
			get
			{
				// Left and right placement applies only when the label is not at location C.
				return RoofBeamLabelSettings.LabelLocationAlongMember.ToString() != LabelLocationAlongMember.Center.ToString();
			}
		}

		/// <summary>
		/// This is the custom hidden logic
		/// </summary>
		[Browsable(false)]
		public override bool DisplayLabelLocation
		{
			get 
			{ 
				return true; 
			}
		}
		#endregion 
	}
}
