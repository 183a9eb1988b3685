/*
 * Carries decking settings for XML output: four descriptive strings, a field-applied string and
 * two lengths. The two lengths are kept as private floats in internal units and exposed through
 * properties that convert them to inches on each read, so the constructor expects internal-unit
 * values for rowOffset and externalPerimeterHoldback.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    public class OAFDeckingProperties : IOAFDeckingProperties
    {
        private float _rowOffset;
        private float _externalPerimeterHoldback;

        public OAFDeckingProperties(string material, string deckingEdge, string attachment, string orientation, float rowOffset, float externalPerimeterHoldback, string fieldApplied)
        {
            this.Material = material;
            this.DeckingEdge = deckingEdge;
            this.Attachment = attachment;
            this.Orientation = orientation;
            this._rowOffset = rowOffset;
            this._externalPerimeterHoldback = externalPerimeterHoldback;
            this.FieldApplied = fieldApplied;
        }

        [XmlElement]
        public string Material { get; }

        [XmlElement]
        public string DeckingEdge { get; }

        [XmlElement]
        public string Attachment { get; }

        [XmlElement]
        public string Orientation { get; }

        /// <summary>
        /// Conversion runs on every access and nothing is cached, so each read calls
        /// UnitsFactory.DefaultInstance again.
        /// </summary>
        [XmlElement]
        public float RowOffset => UnitsFactory.DefaultInstance.InternalToDistance(_rowOffset, LengthUnits.Inches);

        [XmlElement]
        public float ExternalPerimeterHoldback => UnitsFactory.DefaultInstance.InternalToDistance(_externalPerimeterHoldback, LengthUnits.Inches);

        [XmlElement]
        public string FieldApplied { get; }
    }
}
