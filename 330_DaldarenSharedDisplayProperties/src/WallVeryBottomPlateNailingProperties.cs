/*
 * Defines the nailing settings for the very bottom plate region and their property-grid wrapper.
 * The settings class seeds its Properties with a new VeryBottomPlate region, copies region
 * settings through NailingRegionProperties.Copy, and serializes through the SerializeHelper DataIn
 * and DataOut pair. The display class wraps one such object with the plate-region icon, hands out
 * copies of its region settings, and clones by copying the wrapped settings first.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Daldaren.Security;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Materials;
using Daldaren.LocalizedStrings;

using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Wall Very Bottom Plate Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
    /// </summary>
    [Serializable]
    public class WallVeryBottomPlateNailingProperties : WallNailingLibraryPropertiesBase
    {
		/// <summary>
        /// Constructor.
		/// </summary>
		public WallVeryBottomPlateNailingProperties() : 
            base( Strings.Text( Strings.ID.veryBottomPlateNailingLabelInTemplates ) )
		{
			Properties =  NailingRegionProperties.New( NailingRegionType.VeryBottomPlate );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Source very bottom plate nailing properties</param>
        public WallVeryBottomPlateNailingProperties( WallVeryBottomPlateNailingProperties source ) : 
            base( source )
		{
            // A null source skips the region copy, but it is still passed to the base copy
            // constructor first.
            if ( source != null )
            {
                NailingRegionProperties nailingProperties = source.Properties as NailingRegionProperties;

                // When the source holds no NailingRegionProperties, Properties keeps whatever the
                // base copy constructor set.
                if ( nailingProperties != null )
                {
                    Properties = NailingRegionProperties.Copy( nailingProperties );
                }
            }
		}

        /// <summary>
        /// This is the deserialization constructor. Fields are filled by SerializeHelper.DataIn,
        /// the counterpart of DataOut in GetObjectData, so both must cover the same data.
        /// </summary>
        private WallVeryBottomPlateNailingProperties( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataIn( this, info, context );
        }

        /// <summary>
		/// Gets the data to be serialized.
		/// </summary>
		/// <param name="info">Where to put serialized data</param>
		/// <param name="context">Streaming context</param>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataOut( this, info, context );
		}
    }

	/// <summary>
	/// Display Wall Very Bottom Plate Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    [BrowsableByActivation(LicenseCategory.UI)]
    public class DisplayWallVeryBottomPlateNailingProperties : DisplayWallNailingLibraryPropertiesBase
    {
        [System.ComponentModel.Browsable( false )]
		public override string FastenerPropertyDefinitionDescription 
		{ 
			get	
			{ 
				return Strings.Text( Strings.ID.plateNailFiveInchPerOrBotCon );
			} 
		}
        public DisplayWallVeryBottomPlateNailingProperties
        ( 
            WallVeryBottomPlateNailingProperties veryBottomPlateNailingTemplate 
        ) : base ( veryBottomPlateNailingTemplate, ImageArchiveCustom.GetCommonImage( "nailLines.showPlateRegions.ico" ) )
        {
            // We need to set these again because regionProperties might be determined after we called the base constructor.
            SetCompositeProperties();
        }

        /// <summary>
        /// This returns a copy of the region settings rather than the held instance. It falls back
        /// to the container itself when its Properties is not a NailingRegionProperties.
        /// </summary>
        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            NailingRegionProperties nailingProperties = ContainedProperties.Properties as NailingRegionProperties;

            if ( nailingProperties != null )
            {
                return NailingRegionProperties.Copy( nailingProperties );
            }

            return ContainedProperties;
        }
        public override object Clone() 
        {
            // The clone copies the wrapped settings with the copy constructor and wraps that new
            // object, so the clone and the original never share a settings instance; any other
            // contained type goes to base.Clone.
            WallVeryBottomPlateNailingProperties nailing = this.ContainedProperties as WallVeryBottomPlateNailingProperties;

            if ( nailing != null )
            {
                return new DisplayWallVeryBottomPlateNailingProperties
                    (  new WallVeryBottomPlateNailingProperties( nailing ));
            }

            return base.Clone();
        }
    }
}
