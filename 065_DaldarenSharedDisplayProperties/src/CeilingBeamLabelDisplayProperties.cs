/*
 * Label settings for ceiling beams and their property-grid wrapper. CeilingBeamLabelSettings
 * supplies a default label template and otherwise leaves copying and serialization to
 * LabelSettingsBase. DisplayCeilingBeamLabelSettings owns its own copy in ContainedProps and adds
 * beam tokens to the base token map. It reports LocationLeftRight as true for every along-member
 * location except Center.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Shared.SchemesTemplates;
using Daldaren.Interfaces;
using Daldaren.Utilities;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class CeilingBeamLabelSettings : LabelSettingsBase,
                                               IPersist, ISerializable
    {
        /// <summary>
        /// Only the parameterless constructor sets the default template; the copy constructor
        /// leaves copying to the base.
        /// </summary>
        public CeilingBeamLabelSettings()
        {
            InitializeDefaultValues();
        }

        public CeilingBeamLabelSettings(CeilingBeamLabelSettings settings)
            : base(settings)
        {
        }

        public override void InitializeDefaultValues()
        {
            // The default template is the literal prefix followed by the consolidated-sequence
            // token constant.
            tmpt = @"CB" + InternalLabelingConstants.ConsolidatedSequence;
        }

        public override bool HasDesignTag
        {
            get { return true; }
        }


        #region Serialization

        private CeilingBeamLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Adds no fields of its own; everything is written by the base.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }


	[Serializable]
	public class DisplayCeilingBeamLabelSettings : DisplayLabelSettingsBase
	{
		public DisplayCeilingBeamLabelSettings()
			: base()
		{
			ContainedProps = new CeilingBeamLabelSettings();
		}

		public DisplayCeilingBeamLabelSettings(CeilingBeamLabelSettings settings)
			: base()
		{
			// Stores a new object built by the copy constructor, not the caller's instance.
			ContainedProps = new CeilingBeamLabelSettings(settings);
		}

		#region Display Properties

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.AppliedAfterOtherMarksAndLabels; }
        }


		/// <summary>
		/// The beam tokens go onto the base map through Dictionary.Add, which throws if an equal
		/// key is already present, so none of them may also come from the base. The release-group
		/// token is added last whether or not the set-number token was added.
		/// </summary>
		[Browsable(false)]
		public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
		{
			get
			{
				Dictionary<LabelTemplateToken, string> baseMap = base.ExternalTokenMap;

				baseMap.Add(new LabelTemplateToken(ExternalLabelingConstants.RoundedLength, Strings.Text(Strings.ID.documentLabel_TokenRoundedLength)), InternalLabelingConstants.RoundedLength);
				baseMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ExactLength, Strings.Text(Strings.ID.documentLabel_TokenExactLength)), InternalLabelingConstants.ExactLength);
				baseMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Ply, Strings.Text(Strings.ID.documentLabel_TokenPly)), InternalLabelingConstants.Ply);
				baseMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Material, Strings.Text(Strings.ID.documentLabel_TokenMaterial)), InternalLabelingConstants.Material);
				// The set-number token is offered only in the SelvoZa program configuration.
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SelvoZa))
				{
                    baseMap.Add(new LabelTemplateToken(ExternalLabelingConstants.SetNumber, Strings.Text(Strings.ID.documentLabel_TokenSetNumber)), InternalLabelingConstants.SetNumber);
				}
				baseMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, Strings.Text(Strings.ID.documentLabel_TokenReleaseGroupLabel)), InternalLabelingConstants.ReleaseGroupLabel);

				return baseMap;
			}
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("beam.inputstandardRoofbeam.ico");
		}

		#endregion

		#region IDisplayProperties Members

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			// Uses the runtime type's full name, so a subclass reports its own name.
			get { return this.GetType().ToString(); }
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.propertyName_CeilingBeamLabel); }
		}

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }

		#endregion

		/// <summary>
		/// The as-cast yields null if ContainedProps holds another type; both constructors store a
		/// CeilingBeamLabelSettings.
		/// </summary>
		private CeilingBeamLabelSettings CeilingBeamLabelSettings
		{
			get { return ContainedProps as CeilingBeamLabelSettings; }
		}

        public override bool LocationLeftRight 
        {
            get
            {
                // Compares the enum names as strings. For example, a Center location gives false
                // and any other location gives true.
                return (CeilingBeamLabelSettings.LabelLocationAlongMember.ToString()!=LabelLocationAlongMember.Center.ToString());
            }
        }

        [Browsable(false)]
        public override bool DisplayLabelLocation
        {
            get { return true; }
        }

	}
}
