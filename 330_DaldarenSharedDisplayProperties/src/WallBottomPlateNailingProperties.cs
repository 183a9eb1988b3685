using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Drawing;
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
	/// Wall Bottom Plate Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    public class WallBottomPlateNailingProperties : WallNailingLibraryPropertiesBase
    {
		/// <summary>
        /// Constructor.
		/// </summary>
		public WallBottomPlateNailingProperties() : 
            base( Strings.Text( Strings.ID.bottomPlateNailingLabelInTemplates ) )
		{
			// Each new bottom plate template starts with a fresh BottomPlate region.
			Properties =  NailingRegionProperties.New( NailingRegionType.BottomPlate );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Source bottom plate nailing properties</param>
        public WallBottomPlateNailingProperties( WallBottomPlateNailingProperties source ) : 
            base( source )
		{
            // A null source leaves the region the base copy constructor set in place.
            if ( source != null )
            {
                NailingRegionProperties nailingProperties = source.Properties as NailingRegionProperties;

                if ( nailingProperties != null )
                {
                    // Copied rather than shared, so the new template and the source can be edited
                    // independently.
                    Properties = NailingRegionProperties.Copy( nailingProperties );
                }
            }
		}

        /// <summary>
        /// Serialization constructor; DataIn fills the fields that DataOut wrote in GetObjectData.
        /// </summary>
        private WallBottomPlateNailingProperties( SerializationInfo info, StreamingContext context )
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
	/// Display Wall Bottom Plate Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    [BrowsableByActivation(LicenseCategory.UI)]
    public class DisplayWallBottomPlateNailingProperties : DisplayWallNailingLibraryPropertiesBase
    {
        /// <summary>
        /// Shares the plate region icon with all the other plate display classes.
        /// </summary>
        public DisplayWallBottomPlateNailingProperties
        ( 
            WallBottomPlateNailingProperties bottomPlateNailingTemplate 
        ) : base ( bottomPlateNailingTemplate, ImageArchiveCustom.GetCommonImage( "nailLines.showPlateRegions.ico" ) )
        {
            // We need to set these again because regionProperties might be determined after we called the base constructor.
            SetCompositeProperties();
        }

		/// <summary>
		/// Gets the description associated with this Region Name.
		/// </summary>
        [Browsable( false )]
		public override string FastenerPropertyDefinitionDescription 
		{ 
			get	
			{ 
				// Returns the same description as the other top and bottom plate display classes.
				return Strings.Text( Strings.ID.plateNailFiveInchPerOrBotCon );
			} 
		}
        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            // The grid is given a copy of the region, so edits there do not change the template
            // until applied.
            NailingRegionProperties nailingProperties = ContainedProperties.Properties as NailingRegionProperties;

            if ( nailingProperties != null )
            {
                return NailingRegionProperties.Copy( nailingProperties );
            }

            return ContainedProperties;
        }
        public override object Clone() 
        {
            // Clone deep-copies the template so the clone and this object share no nailing data.
            WallBottomPlateNailingProperties nailing = this.ContainedProperties as WallBottomPlateNailingProperties;

            if ( nailing != null )
            {
                return new DisplayWallBottomPlateNailingProperties
                    (  new WallBottomPlateNailingProperties( nailing ));
            }

            return base.Clone();
        }
    }
}
