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
	/// Wall Top Plate Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    public class WallTopPlateNailingProperties : WallNailingLibraryPropertiesBase
    {
		/// <summary>
        /// Constructor.
		/// </summary>
		public WallTopPlateNailingProperties() : 
            base( Strings.Text( Strings.ID.topPlateNailingLabelInTemplates ) )
		{
			// Each new top plate template starts with a fresh TopPlate region.
			Properties =  NailingRegionProperties.New( NailingRegionType.TopPlate );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Source top plate nailing properties</param>
        public WallTopPlateNailingProperties( WallTopPlateNailingProperties source ) : 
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
        private WallTopPlateNailingProperties( SerializationInfo info, StreamingContext context )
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
	/// Display Wall Top Plate Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    [BrowsableByActivation(LicenseCategory.UI)]
    public class DisplayWallTopPlateNailingProperties : DisplayWallNailingLibraryPropertiesBase
    {
        /// <summary>
        /// Shares the plate region icon with all the other plate display classes.
        /// </summary>
        public DisplayWallTopPlateNailingProperties
        ( 
            WallTopPlateNailingProperties topPlateNailingTemplate 
        ) : base ( topPlateNailingTemplate, ImageArchiveCustom.GetCommonImage( "nailLines.showPlateRegions.ico" ) )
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
				// All four top and bottom plate display classes return this same description.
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
            WallTopPlateNailingProperties nailing = this.ContainedProperties as WallTopPlateNailingProperties;

            if ( nailing != null )
            {
                return new DisplayWallTopPlateNailingProperties
                    (  new WallTopPlateNailingProperties( nailing ));
            }

            return base.Clone();
        }
    }
}
