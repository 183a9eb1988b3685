/*
 * Wraps a CeilingJoistLabelSettings so it can be shown in a property grid. The constructors build
 * either fresh settings or a copy of given settings as ContainedProps. The overrides, all hidden
 * from browsing, report the category, icon and names. They also supply the template token map,
 * which extends the base map with length, ply, material and release-group tokens, plus a
 * set-number token in one configuration. Visibility is further gated by the ceiling joist license
 * option.
 */
using System;
using System.Collections.Generic;

using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Utilities;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayCeilingJoistLabelSettings : DisplayLabelSettingsBase
    {
        #region Constructors
        /// <summary>
        /// A fresh CeilingJoistLabelSettings runs InitializeDefaultValues, so the wrapped template
        /// starts as the "CJ" default.
        /// </summary>
        public DisplayCeilingJoistLabelSettings() : base()
        {
            ContainedProps = new CeilingJoistLabelSettings();
        }

        public DisplayCeilingJoistLabelSettings( CeilingJoistLabelSettings sourceProps)
        {
            // Wraps a new instance built by the copy constructor rather than sourceProps itself,
            // so later reassignment inside the wrapper leaves the caller's object in place.
            ContainedProps = new CeilingJoistLabelSettings( sourceProps );
        }
        #endregion

        #region Properties

        [System.ComponentModel.Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.CeilingJoist; }
        }

        #region Inherited from DisplayLabelSettingsBase
        [System.ComponentModel.Browsable(false)]
        public override Dictionary< LabelTemplateToken, string > ExternalTokenMap 
        {
            get
            {
                // The map starts from the base entries and is extended. Dictionary.Add throws
                // ArgumentException on a key equal to one already present, so these tokens must
                // not clash with base entries under LabelTemplateToken equality.
                Dictionary< LabelTemplateToken, string > result = base.ExternalTokenMap;

                // Each entry pairs an external token and its localized description with the
                // internal constant of the same role, here RoundedLength to RoundedLength.
                result.Add( new LabelTemplateToken(ExternalLabelingConstants.RoundedLength, 
                                                    Strings.Text( Strings.ID.RoundedLengthDescription ) ),
                            InternalLabelingConstants.RoundedLength );
        
                result.Add( new LabelTemplateToken(ExternalLabelingConstants.ExactLength,
                                                   Strings.Text( Strings.ID.OriginalLengthDescription ) ),
                            InternalLabelingConstants.ExactLength );

                result.Add( new LabelTemplateToken(ExternalLabelingConstants.Ply,
                                                   Strings.Text( Strings.ID.PlyDescription ) ),
                            InternalLabelingConstants.Ply );

                result.Add( new LabelTemplateToken(ExternalLabelingConstants.Material,
                                                   Strings.Text( Strings.ID.MaterialDescription ) ),
                            InternalLabelingConstants.Material );

                // This override adds six tokens in the BuildingComponentDesigner configuration and
                // five in any other, because the set-number token is added only here.
                if( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.BuildingComponentDesigner ) )
                {
                    // The set-number token takes its description from the panel-number string.
                    result.Add( new LabelTemplateToken(ExternalLabelingConstants.SetNumber,
                                                       Strings.Text( Strings.ID.PanelNumberDescription ) ),
                                InternalLabelingConstants.SetNumber );
                }

                result.Add( new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel,
                                                   Strings.Text( Strings.ID.ReleaseGroupLabelDescription ) ),
                            InternalLabelingConstants.ReleaseGroupLabel );

                return result;
            }
        }
        
        public override System.Drawing.Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage( "roofjoist.inputRoofJoist.ico" );
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            // GetType().ToString() gives the runtime type's full name, so a subclass reports its
            // own name.
            get { return GetType().ToString(); }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            // The display name reuses the roof joist category string.
            get { return Strings.Text( Strings.ID.RoofJoistCategoryDisplayName ); }
        }

        [System.ComponentModel.Browsable(false)]
        public override bool Browsable
        {
            get 
            {
                // Both the base flag and the CeilingJoist license option must hold. The setter
                // writes only the base flag, so setting true can still read false without that
                // license.
                return base.Browsable &&
                    SecurityChecker.IsOptionSelected( new LicenseCategory[] { LicenseCategory.CeilingJoist } ); 
            }
            set { base.Browsable = value; }
        }

        #endregion

        #endregion
    }
}
