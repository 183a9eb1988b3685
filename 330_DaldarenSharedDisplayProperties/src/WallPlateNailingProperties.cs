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
	/// Wall Plate Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    public class WallPlateNailingProperties : WallNailingLibraryPropertiesBase
    {
		/// <summary>
        /// Constructor.
		/// </summary>
		public WallPlateNailingProperties() : 
            base( Strings.Text( Strings.ID.plateWallNailLabelInTemplates ) )
		{
			// Each new plate template starts with a fresh Plate region.
			Properties =  NailingRegionProperties.New( NailingRegionType.Plate );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Source plate nailing properties</param>
        public WallPlateNailingProperties( WallPlateNailingProperties source ) : 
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
        private WallPlateNailingProperties( SerializationInfo info, StreamingContext context )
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
	/// Display Wall Plate Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    [BrowsableByActivation(LicenseCategory.UI)]
    public class DisplayWallPlateNailingProperties : DisplayWallNailingLibraryPropertiesBase
    {
        /// <summary>
        /// Wraps a plate template with the plate region icon; it keeps the base fastener
        /// description.
        /// </summary>
        public DisplayWallPlateNailingProperties
        ( 
            WallPlateNailingProperties plateNailingTemplate 
        ) : base ( plateNailingTemplate, ImageArchiveCustom.GetCommonImage( "nailLines.showPlateRegions.ico" ) )
        {
            // We need to set these again because regionProperties might be determined after we called the base constructor.
            SetCompositeProperties();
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
            WallPlateNailingProperties nailing = this.ContainedProperties as WallPlateNailingProperties;

            if ( nailing != null )
            {
                return new DisplayWallPlateNailingProperties
                    (  new WallPlateNailingProperties( nailing ));
            }

            return base.Clone();
        }
    }
}
