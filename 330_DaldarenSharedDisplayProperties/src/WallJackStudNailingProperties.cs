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
	/// Wall Jack Stud Nailing Properties uiClassName=WallStudNailingProperties
	/// </summary>
    [Serializable]
    public class WallJackStudNailingProperties : WallNailingLibraryPropertiesBase
    {
		/// <summary>
        /// Constructor.
		/// </summary>
		public WallJackStudNailingProperties() : 
            base( Strings.Text( Strings.ID.jackStudNailLabelInTemplates ) )
		{
			// Each new jack stud template starts with a fresh Jack region.
			Properties =  NailingRegionProperties.New( NailingRegionType.Jack );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Source jack stud nailing properties</param>
		public WallJackStudNailingProperties( WallJackStudNailingProperties source ) : 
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
        private WallJackStudNailingProperties( SerializationInfo info, StreamingContext context )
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
	/// Display Wall Jack Stud Nailing Properties uiClassName=WallStudNailingProperties
	/// </summary>
    [Serializable]
    [BrowsableByActivation(LicenseCategory.UI)]
    public class DisplayWallJackStudAssemblyNailingProperties : DisplayWallNailingLibraryPropertiesBase
    {
        /// <summary>
        /// Wraps a jack stud template for the property grid with the jack stud region icon.
        /// </summary>
        public DisplayWallJackStudAssemblyNailingProperties
        ( 
            WallJackStudNailingProperties jackStudNailingProperties 
        ) : base ( jackStudNailingProperties, ImageArchiveCustom.GetCommonImage( "nailLines.showJackStudRegions.ico" ) )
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
				// Fixed description text, independent of the contained region settings.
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
            WallJackStudNailingProperties nailing = this.ContainedProperties as WallJackStudNailingProperties;

            if ( nailing != null )
            {
                return new DisplayWallJackStudAssemblyNailingProperties
                    (  new WallJackStudNailingProperties( nailing ));
            }

            // Falls back to the base clone when the contained object is not a jack stud template.
            return base.Clone();
        }
    }
}
