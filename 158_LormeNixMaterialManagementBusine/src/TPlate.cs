/*
 * Represents a T-shaped plate built on Plate. One constructor reads width2 and length2 attributes
 * from the plate's XML extension, derives width1 as the total width minus width2, and recomputes
 * the area from the two rectangles. The other constructor takes the area and all three values
 * already computed and passes an empty extension to the base. The getters expose Length2, Width1
 * and Width2.
 */
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Xml;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities {
    [Serializable]
    [IncludeInOutputGroup("material")]
    public class TPlate : Plate {

        private readonly float _length2;
        private readonly float _width1;
        private readonly float _width2;

        // used only for client-side serialization/deserialization
        public TPlate() {
        }

        // Software level constructor
        internal TPlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId, String name, String description, String alias,
            Guid? imagesID, Object image, String plateType, String size, float width,
            float length, float weight, String extension, String coating, String nameWithoutCoating,
            Boolean isObsolete, SqlBinary timestamp)
            : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, imagesID, image, plateType, size, width, length, weight, PlateKindsEnum.TPlate, extension, coating, nameWithoutCoating, isObsolete, timestamp) {

            // When there is no extension text, the widths and length2 stay zero and _area is not
            // touched here.
            if (!String.IsNullOrEmpty(_xmlExtension)) {
                var xmlDoc = new XmlDocument();
                // Malformed XML makes LoadXml throw, which stops construction.
                xmlDoc.LoadXml(_xmlExtension);
                var xmlTaper = xmlDoc.DocumentElement;

                var nodeValue = GetXmlNodeAttribute(xmlTaper, "width2");
                if (!String.IsNullOrEmpty(nodeValue)) {
                    // Parsed with the invariant culture, so a period is always the decimal
                    // separator, and a non-numeric value makes Single.Parse throw. Width1 is the
                    // rest of the full width: a width of 4 and a width2 of 1.5 give a width1 of
                    // 2.5.
                    _width2 = Single.Parse(nodeValue, CultureInfo.InvariantCulture.NumberFormat);
                    _width1 = _width - _width2;
                }
                nodeValue = GetXmlNodeAttribute(xmlTaper, "length2");
                if (!String.IsNullOrEmpty(nodeValue)) {
                    _length2 = Single.Parse(nodeValue, CultureInfo.InvariantCulture.NumberFormat);
                }
                // Area sums the two rectangles: with width1 2.5, Length 6, width2 1.5 and length2
                // 2, it is 15 + 3 = 18. If width2 is absent, both widths stay zero and the area is
                // 0.
                _area = _width1 * Length + _width2 * _length2;
            }
        }

        internal TPlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId, String name, String description, String alias,
            Guid? imagesID, Object image, String plateType, String size, float width,
            float length, float weight, float area, float width1, float width2, float length2,
            String coating, String nameWithoutCoating, Boolean isObsolete, SqlBinary timestamp)
            : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, imagesID, image, plateType, size, width, length, weight, PlateKindsEnum.TPlate, String.Empty, coating, nameWithoutCoating, isObsolete, timestamp) {
            _area = area;
            _width1 = width1;
            _width2 = width2;
            _length2 = length2;

        }

        //*******************
        //  Instance Methods
        //*******************

        public float Length2 {
            get {
                return _length2;
            }
        }

        public float Width1 {
            get {
                return _width1;
            }
        }

        public float Width2 {
            get {
                return _width2;
            }
        }

    }
}
