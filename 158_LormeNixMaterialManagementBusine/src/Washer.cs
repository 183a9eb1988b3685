using System;
using System.Data.SqlTypes;
using System.Globalization;
using LormeNix.Common.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A class to model OSMOSE washers
    /// </summary>
    [Serializable]
    public sealed class Washer : Fastener
    {
        /// <summary>
        /// Create an empty instance
        /// </summary>
        public Washer()
            : base(FastenerTypesEnum.Washer)
        {
        }

        /// <summary>
        /// Create an instance
        /// </summary>
        /// <param name="materialsId">Id of the material</param>
        /// <param name="materialCategoriesId">Id of the material category</param>
        /// <param name="name">the name of the material</param>
        /// <param name="description">the description of the material</param>
        /// <param name="alias">the alias of the material</param>
        /// <param name="imagesID">the id of the image in the database</param>
        /// <param name="image">the image belongs to the screw</param>
        /// <param name="diameter">the diameter</param>
        /// <param name="length">the length</param>
        /// <param name="extension">the xmlextension that contains the inside diameter, shape</param>
        /// <param name="manuId">Manufacturer id</param>
        /// <param name="weight">the weight</param>
        /// <param name="isObsolete">a flag to track the obsolete status</param>
        /// <param name="timestamp">the value of the timestamp</param>
        internal Washer(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID, object image, float diameter, float length, string extension, Guid manuId, float weight, bool isObsolete, SqlBinary timestamp)
            : base(materialsId, materialCategoriesId, name, description, alias, imagesID, image, FastenerTypesEnum.Washer, diameter, length, extension, manuId, weight, isObsolete, timestamp)
        {
            // The diameter is stored again in this class even though it is also passed to the base
            // constructor, so Washer keeps its own copy.
            _diameter = diameter;
            // A washer with no extension XML keeps inside diameter 0 and shape Unknown, the field
            // initializer defaults.
            if (string.IsNullOrEmpty(XmlExtension))
            {
                return;
            }
            var xmlDocument = new System.Xml.XmlDocument();
            // LoadXml throws on malformed XML, so a bad extension string fails construction rather
            // than falling back to defaults.
            xmlDocument.LoadXml(XmlExtension);
            var xmlNode = xmlDocument.DocumentElement;
            // Only the InsideDiameter and Shape children of the root element are read; any other
            // nodes in the extension are ignored.
            var value = GetXmlNodeValue(xmlNode, "InsideDiameter");
            if (!string.IsNullOrEmpty(value))
            {
                // The invariant culture is used so "12.5" parses the same on every machine; a
                // value such as "12,5" would throw or misparse.
                _insideDiameter = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
            }
            value = GetXmlNodeValue(xmlNode, "Shape");
            
            // Matching is exact and case sensitive; "square", a missing node or any other text
            // leaves the shape as Unknown.
            switch (value)
            {
                case "Square":
                    _shape = WasherShape.Square;
                    break;
                case "Round":
                    _shape = WasherShape.Round;
                    break;
            }
        }

        /// <summary>
        /// Create an instance
        /// </summary>
        /// <param name="materialsId">Id of the material</param>
        /// <param name="materialCategoriesId">Id of the material category</param>
        /// <param name="name">the name of the material</param>
        /// <param name="description">the description of the material</param>
        /// <param name="alias">the alias of the material</param>
        /// <param name="imagesID">the id of the image in the database</param>
        /// <param name="image">the image belongs to the screw</param>
        /// <param name="diameter">the diameter</param>
        /// <param name="length">the length</param>
        /// <param name="insideDiameter">the inside diameter</param>
        /// <param name="washerShape">the shape</param>
        /// <param name="manuId">Manufacturer id</param>
        /// <param name="weight">the weight</param>
        /// <param name="isObsolete">a flag to track the obsolete status</param>
        /// <param name="timestamp">the value of the timestamp</param>
        internal Washer(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID, object image, float diameter, float length, float insideDiameter, WasherShape washerShape, Guid manuId, float weight, bool isObsolete, SqlBinary timestamp)
            : base(materialsId, materialCategoriesId, name, description, alias, imagesID, image, FastenerTypesEnum.Washer, diameter, length, string.Empty, manuId, weight, isObsolete, timestamp)
        {
            // This overload passes an empty extension to the base class, so inside diameter and
            // shape live only in these fields, not in XmlExtension.
            _diameter = diameter;
            _insideDiameter = insideDiameter;
            _shape = washerShape;
        }
        
        /// <summary>
        /// Gets the inside diameter
        /// </summary>
        public float InsideDiameter
        {
            get { return _insideDiameter; }
        }

        /// <summary>
        /// Gets the shape
        /// </summary>
        public WasherShape Shape
        {
            get { return _shape; }
        }

        #region Private Area
        /// <summary>
        /// These defaults are what callers see when the extension omits a value or when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly float _insideDiameter = 0.0f;
        private readonly WasherShape _shape = WasherShape.Unknown;
        #endregion
    }
}
