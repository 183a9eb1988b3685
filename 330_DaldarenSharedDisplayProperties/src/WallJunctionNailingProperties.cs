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
	/// Wall Conn. Package Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    public class WallJunctionNailingProperties : WallNailingLibraryPropertiesBase
    {
		/// <summary>
        /// Constructor.
		/// </summary>
		public WallJunctionNailingProperties() : 
            base( Strings.Text( Strings.ID.noConnectionGroupAssigned ) )
		{
			// The default label says no connection group is assigned; the region type is Junction.
			Properties =  NailingRegionProperties.New( NailingRegionType.Junction );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Source junction nailing properties</param>
        public WallJunctionNailingProperties( WallJunctionNailingProperties source ) : 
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
        private WallJunctionNailingProperties( SerializationInfo info, StreamingContext context )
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
	/// Display Wall Junction Nailing Properties uiClassName=WallNailingLibraryPropertiesBase
	/// </summary>
    [Serializable]
    [BrowsableByActivation(LicenseCategory.UI)]
    public class DisplayWallJunctionNailingProperties : DisplayWallNailingLibraryPropertiesBase
    {
        /// <summary>
        /// Wraps a junction template for the property grid with the single assembly icon.
        /// </summary>
        public DisplayWallJunctionNailingProperties
        ( 
            WallJunctionNailingProperties junctionNailingTemplate 
        ) : base ( junctionNailingTemplate, ImageArchiveCustom.GetCommonImage( "cB_createSingleAssembly.ico" ) )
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
				// Uses the same description text as the stud display classes.
				return Strings.Text( Strings.ID.jackStudFour );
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

            // Without a NailingRegionProperties region, the template itself is shown.
            return ContainedProperties;
        }
        public override object Clone() 
        {
            // Clone deep-copies the template so the clone and this object share no nailing data.
            WallJunctionNailingProperties nailing = this.ContainedProperties as WallJunctionNailingProperties;

            if ( nailing != null )
            {
                return new DisplayWallJunctionNailingProperties
                    (  new WallJunctionNailingProperties( nailing ));
            }

            return base.Clone();
        }
    }
}
