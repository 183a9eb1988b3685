/*
 * Converts odd-size lumber data to and from a properties XML string. Both an OddSizeLumber
 * material and an OddSizeLumberItem replica go through the private GetMetadata, which maps their
 * undersize values to five named attributes and passes them to the base CreatePropertiesXml.
 * ParseMetadata reads those attributes back into an OddSizeLumberMetadata. The attribute name
 * constants are the contract between writing and reading, so renaming one breaks parsing of
 * strings already stored.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using LormeNix.MaterialManagement.BusinessEntities.Replicas;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Translator to translate metadata into an <see cref="OddSizeLumberMetadata"/> instance.
    /// </summary>
    internal class OddSizeLumberMetadataTranslator : MaterialMetadataTranslator
    {
        private const string _parentLumberIdAttrib = "parentLumberId";
        private const string _oddWidthAttrib = "oddWidth";
        private const string _oddDepthAttrib = "oddDepth";
        private const string _oddNominalWidthAttrib = "oddNominalWidth";
        private const string _oddNominalDepthAttrib = "oddNominalDepth";

        public OddSizeLumberMetadataTranslator()
            : base( MaterialClassType.OddSizeLumber )
        {
        }

        public override string GetMetadata( IMaterial material )
        {
            // A direct cast, so any material that is not an OddSizeLumber throws
            // InvalidCastException instead of producing null.
            var oddSizeLumber = (OddSizeLumber) material;
            return GetMetadata( oddSizeLumber.ParentLumberId, oddSizeLumber.WidthUndersize, oddSizeLumber.DepthUndersize, 
                                oddSizeLumber.NominalWidthUndersize, oddSizeLumber.NominalDepthUndersize );
        }

        public override string GetReplicaMetadata( object material )
        {
            var oddSizeLumberReplica = (OddSizeLumberItem) material;
            return GetMetadata( oddSizeLumberReplica.ParentLumberID, oddSizeLumberReplica.WidthUndersize, oddSizeLumberReplica.DepthUndersize,
                                oddSizeLumberReplica.NominalWidthUndersize, oddSizeLumberReplica.NominalDepthUndersize );
        }

        public override IMaterialMetadata ParseMetadata( string metadata )
        {
            using ( var sr = new StringReader( metadata ) )
            using ( var reader = XmlReader.Create( sr ) )
            {
                // Moves to the first element with the base's property element name. If no such
                // element exists, the reader has no current attributes, every lookup returns null
                // and the parse below throws.
                reader.ReadToFollowing( propElementName );
                var oslMetadata = new OddSizeLumberMetadata();

                var ci = CultureInfo.InvariantCulture;
                // Invariant culture makes a value such as "1.5" parse the same whatever the thread
                // culture. A missing oddWidth, oddDepth or parentLumberId attribute throws rather
                // than defaulting.
                oslMetadata.OddWidth = float.Parse( reader[_oddWidthAttrib], ci );
                oslMetadata.OddDepth = float.Parse( reader[_oddDepthAttrib], ci );
                oslMetadata.ParentLumberId = new System.Guid( reader[_parentLumberIdAttrib] );

                // These attributes were added for version 24.1 SAW. To preserve behavior with
                // dictionarys generated for previous versions, a null check is added here.
                var oddNominalWidth = reader[_oddNominalWidthAttrib];
                // An absent attribute and an empty one both read as 0.
                oslMetadata.OddNominalWidth = string.IsNullOrEmpty( oddNominalWidth ) ? 0 : float.Parse( oddNominalWidth, ci );
                var oddNominalDepth = reader[_oddNominalDepthAttrib];
                oslMetadata.OddNominalDepth = string.IsNullOrEmpty( oddNominalDepth ) ? 0 : float.Parse( oddNominalDepth, ci );

                // Only these five properties are filled; the treatment and camber values keep
                // their defaults.
                return oslMetadata;   
            }
        }

        private string GetMetadata( System.Guid parentLumberId, float widthUndersize, float depthUndersize, float nominalWidthUndersize, float nominalDepthUndersize)
        {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add( _parentLumberIdAttrib, parentLumberId );
            dictionary.Add( _oddWidthAttrib, widthUndersize );
            dictionary.Add( _oddDepthAttrib, depthUndersize );
            dictionary.Add( _oddNominalWidthAttrib, nominalWidthUndersize );
            dictionary.Add( _oddNominalDepthAttrib, nominalDepthUndersize );

            return CreatePropertiesXml( dictionary );
        }
    }
}
