/*
 * Property-grid wrapper for custom beam label settings: it wraps a CustomBeamLabelSettings, uses
 * its own display name, selects no additional template validations and narrows the beam tokens.
 * The beam class's ExternalTokenMap calls the virtual TokenMapBuilder, so the override here
 * replaces the five beam tokens with three: rounded length, exact length and release group label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayCustomBeamLabelSettings : DisplayBeamLabelSettings
	{
		/// <summary>
		/// The implicit base constructor first creates a plain BeamLabelSettings, which is replaced
		/// here.
		/// </summary>
		public DisplayCustomBeamLabelSettings()
		{
			this.ContainedProps							= new CustomBeamLabelSettings();
		}
		public DisplayCustomBeamLabelSettings(CustomBeamLabelSettings settings)
		{
			this.ContainedProps							= new CustomBeamLabelSettings(settings);
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("beam.inputBeam.ico");
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return this.GetType().ToString();
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.IPC_CBeamLabeling);
			}
		}

		public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
		{
			return ContainedProps;
		}

		#region Validation

		/// <summary>
		/// Runs the base template check with AdditionalLabelTemplateValidations.None, so no
		/// additional validations are selected for custom beam templates.
		/// </summary>
		protected override bool IsLabelTemplateValid(string templateString)
		{
			return base.IsLabelTemplateValid(templateString, AdditionalLabelTemplateValidations.None);
		}

		#endregion

		/// <summary>
		/// Ply and material are not added, so custom beam templates cannot offer those tokens.
		/// </summary>
		public override Dictionary<LabelTemplateToken, String> TokenMapBuilder(Dictionary<LabelTemplateToken, string> externalTokenMap)
		{
			externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.RoundedLength, Strings.Text(Strings.ID.IPC_Template_RoundLength)), InternalLabelingConstants.RoundedLength);
			externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ExactLength, Strings.Text(Strings.ID.IPC_Template_ExactLength)), InternalLabelingConstants.ExactLength);

			externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, Strings.Text(Strings.ID.IPC_ReleaseGroupLabel)), InternalLabelingConstants.ReleaseGroupLabel);

			return externalTokenMap;
		}

	}
}
