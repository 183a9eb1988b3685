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
	/// Wall Jack/King Stud Nailing Properties uiClassName=WallStudNailingProperties
	/// </summary>
    [Serializable]
    [Obsolete("WallJackKingStudNailingProperties have been split into seperate properties for jacks and studs.  This class has been retained for deserialization cleanup.")]
    public class WallJackKingStudNailingProperties : WallNailingLibraryPropertiesBase
    {
		/// <summary>
        /// Constructor.
		/// </summary>
		public WallJackKingStudNailingProperties() : 
            base( Strings.Text( Strings.ID.jackKingStudLabelInTemplates ) )
		{
			// The obsolete combined class starts with an Invalid region type, so a new instance
			// carries no real jack or king region.
			Properties =  NailingRegionProperties.New( NailingRegionType.Invalid );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Source jack/king stud nailing properties</param>
		public WallJackKingStudNailingProperties( WallJackKingStudNailingProperties source ) : 
            base( source )
		{
            // When the source holds something other than NailingRegionProperties, Properties is
            // left as the base copy constructor set it.
            NailingRegionProperties nailingProperties = source.Properties as NailingRegionProperties;

            if ( nailingProperties != null )
            {
                // The region is copied so edits to this instance never reach the source.
                Properties = NailingRegionProperties.Copy( nailingProperties );
            }
		}

        /// <summary>
        /// Serialization constructor; kept so old saved data holding this obsolete type can still
        /// be read.
        /// </summary>
        private WallJackKingStudNailingProperties( SerializationInfo info, StreamingContext context )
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
			// Writes through the same helper DataIn reads with, so both sides must stay matched.
			SerializeHelper.DataOut( this, info, context );
		}
    }
}
