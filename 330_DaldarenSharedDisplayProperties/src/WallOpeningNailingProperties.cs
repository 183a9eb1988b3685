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
	/// Wall Opening Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    public class WallOpeningNailingProperties : WallNailingLibraryPropertiesBase
    {
		/// <summary>
        /// Constructor.
		/// </summary>
		public WallOpeningNailingProperties() : 
            base( Strings.Text( Strings.ID.openingAssmNailLabelInTemplates ) )
		{
			// Each new opening template starts with a fresh Opening region.
			Properties =  NailingRegionProperties.New( NailingRegionType.Opening );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Source opening nailing properties</param>
		public WallOpeningNailingProperties( WallOpeningNailingProperties source ) :
            base( source )
		{
            // A source whose Properties is not NailingRegionProperties keeps whatever the base
            // copy constructor assigned.
            NailingRegionProperties nailingProperties = source.Properties as NailingRegionProperties;

            if ( nailingProperties != null )
            {
                // Copied rather than shared, so the new template and the source can be edited
                // independently.
                Properties = NailingRegionProperties.Copy( nailingProperties );
            }
		}

        /// <summary>
        /// Serialization constructor; DataIn fills the fields that DataOut wrote in GetObjectData.
        /// </summary>
        private WallOpeningNailingProperties( SerializationInfo info, StreamingContext context )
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
	/// Display Wall Opening Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    [BrowsableByActivation(LicenseCategory.UI)]
    public class DisplayWallOpeningNailingProperties : DisplayWallNailingLibraryPropertiesBase
    {
        /// <summary>
        /// Wraps an opening template for the property grid; unlike most siblings, it keeps the base
        /// fastener description.
        /// </summary>
        public DisplayWallOpeningNailingProperties
        ( 
            WallOpeningNailingProperties openingNailingTemplate 
        ) : base ( openingNailingTemplate, ImageArchiveCustom.GetCommonImage( "wall.openingInputMode.ico" ) )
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
            WallOpeningNailingProperties nailing = this.ContainedProperties as WallOpeningNailingProperties;

            if ( nailing != null )
            {
                return new DisplayWallOpeningNailingProperties
                    (  new WallOpeningNailingProperties( nailing ));
            }

            return base.Clone();
        }
    }
}
