using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using LormeNix.DevEx.Structure;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// General Linear Framing group label settings
    /// </summary>
    [Serializable]
    public class DisplayGeneralLinearFramingGroupLabelSettings : DisplayGroupLabelSettingsBase
    {
        #region Construction
        /// <summary>
        /// default ctor
        /// </summary>
        public DisplayGeneralLinearFramingGroupLabelSettings()
        {
            // Every instance starts with its own settings object, so properties read through
            // ContainedProps never see null.
            this.ContainedProps = new GeneralLinearFramingGroupLabelSettings();
        }
        /// <summary>
        /// initializing ctor
        /// </summary>
        /// <param name="glfgs"></param>
        public DisplayGeneralLinearFramingGroupLabelSettings( GeneralLinearFramingGroupLabelSettings glfgs )
        {
            // The incoming settings are passed to a constructor rather than stored, so this
            // display object does not share the reference it was given.
            ContainedProps = new GeneralLinearFramingGroupLabelSettings( glfgs );
        }
        #endregion

        #region Properties

        /// <summary>
        /// gets a description for the grouping allowance for use by UI components 
        /// </summary>
        public override string GroupingAllowanceDesc
        {
            get { return Strings.Text( Strings.ID.UI_GroupLabelsInfoTip_GroupAllowanceSigma ); } //"Allowance multiplier using member size standard deviation"
        }

        /// <summary>
        /// Get the Display (Prefix or Abbreviated) Label Template which uses internal constants
        /// </summary>
        [CategorySortHint( Strings.ID.UI_CATEGORY_DISPLAY_LABELS, 10 )] //consistent with express label template editor sorting of tabs
        [LocDisplayName( Strings.ID.UI_DisplayLabelTemplate )]
        [LocDescription( Strings.ID.UI_DisplayLabelSettings )]
        public override DisplayLabelTemplateBuilder DisplayTemplate
        {
            get
            {
                // A new builder is made on every read, pairing the stored template with tokens
                // from this object; edits to the returned builder are not kept unless written back
                // elsewhere.
                return new DisplayLabelTemplateBuilder( this.ContainedProps.Template,
                                                        LabelTemplateTokenCollectionFactory.NewInstance( this ) );
            }
        }

        [Browsable(false)]
        public override DisplayLabelTemplateBuilder DisplayTemplate2
        {
            get
            {
                // Template2 is reached through the GroupLabelSettingsBase cast because it belongs
                // to that base type rather than to the settings type used for Template above.
                return new DisplayLabelTemplateBuilder( ( (GroupLabelSettingsBase)this.ContainedProps ).Template2,
                                                        LabelTemplateTokenCollectionFactory.NewInstance( this ) );
            }

            // Any assigned value is ignored: setting this property always clears Template2 to an
            // empty string.
            set
            {
                ( (GroupLabelSettingsBase)this.ContainedProps ).Template2 = "";
            }
        }

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage( "floorContainer.inputSingleMember.ico" );
        }

        /// <summary>
        /// gets the type name of these display properties
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            // The full runtime type name is returned, so a subclass reports its own name rather
            // than this class's.
            get { return this.GetType().ToString(); }
        }

        /// <summary>
        /// gets filter title
        /// </summary>
        [Browsable(false)]
        override public string DisplayPropertyName
        {
            get
            {
                return Strings.Text( Strings.ID.UI_GeneralLinearFramingGroupSettings ); //"General Linear Framing Labels" 
            }
        }
        #endregion

        #region General
        override public PropertiesBase GetBaseProperties()
        {
            // The as-cast yields null if ContainedProps holds anything other than
            // GeneralLinearFramingGroupLabelSettings.
            return this.ContainedProps as GeneralLinearFramingGroupLabelSettings;
        }
        #endregion General

        [Browsable(false)]
        public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
        {
            get
            {
                // A new map is built on each read. Each entry pairs an external token with its
                // localized caption and links it to the internal constant; only group quantity and
                // entity label are mapped.
                return new Dictionary<LabelTemplateToken, string>
                {
                    {new LabelTemplateToken( ExternalLabelingConstants.GroupQuantity               , Strings.Text( Strings.ID.QTY                 ) ), InternalLabelingConstants.GroupQuantity               },
                    {new LabelTemplateToken( ExternalLabelingConstants.EntityLabel                 , Strings.Text( Strings.ID.UN_MEMBER_LABEL     ) ), InternalLabelingConstants.EntityLabel                 },
                };
            }
        }
    }//end class
}//end ns
