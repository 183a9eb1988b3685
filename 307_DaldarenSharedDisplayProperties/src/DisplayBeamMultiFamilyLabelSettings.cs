/*
 * Property-grid wrapper for multi-family beam label settings: it reuses the beam display behavior,
 * wraps a BeamMultiFamilyLabelSettings instead, reports the multi-family beam label category and
 * extends the token map with unit and level tokens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using LormeNix.DisplayProperties;

using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayBeamMultiFamilyLabelSettings : DisplayBeamLabelSettings
	{
		public DisplayBeamMultiFamilyLabelSettings()
		{
			this.ContainedProps							= new BeamMultiFamilyLabelSettings();
		}
		/// <summary>
		/// The implicit base constructor first creates a plain BeamLabelSettings, which this
		/// assignment replaces with a copy of the given settings.
		/// </summary>
		public DisplayBeamMultiFamilyLabelSettings(BeamMultiFamilyLabelSettings settings)
		{
			this.ContainedProps							= new BeamMultiFamilyLabelSettings(settings);
		}

		public override LabelSettingCategory LabelCategory
		{
			get { return LabelSettingCategory.MultiFamilyBeamLabels; }
		}

		[Browsable(false)]
		public override Dictionary<LabelTemplateToken, String> ExternalTokenMap
		{
			get
			{
				// The base map already includes the five beam tokens from TokenMapBuilder; four
				// more are added here for reference unit name, object label, base unit name and
				// levels from reference.
				Dictionary<LabelTemplateToken, string> externalTokenMap = base.ExternalTokenMap;

				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReferenceUnitName, Strings.Text(Strings.ID.IPC_Template_ReferenceUnitName)), InternalLabelingConstants.ReferenceUnitName);
				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ObjectLabel, Strings.Text(Strings.ID.IPC_Template_ObjectLabel)), InternalLabelingConstants.ObjectLabel);
				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.BaseUnitName, Strings.Text(Strings.ID.IPC_Template_BaseUnitName)), InternalLabelingConstants.BaseUnitName);
				externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.LevelFromReference, Strings.Text(Strings.ID.IPC_Template_LevelsFromRef)), InternalLabelingConstants.LevelFromReference);

				return externalTokenMap;
			}
		}
	}
}
