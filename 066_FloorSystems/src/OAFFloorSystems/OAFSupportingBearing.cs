/*
 * Describes one supporting bearing: structural type, start and end points, a width and the
 * supporting member's payload. Width is stored in internal units and converted to inches on each
 * read; the points and payload are returned as passed.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Lormenix.Design;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    class OAFSupportingBearing : IOAFSupportingBearing
    {
        private float _width;

        /// <summary>
        /// Width must be given in internal units; a value already in inches would be converted
        /// again on read.
        /// </summary>
        internal OAFSupportingBearing(StructuralType type, FEMPoint startPoint, FEMPoint endPoint, float width, IMemberPayload memberPayload)
        {
            this.Type = type;
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            this._width = width;
            this.SupportingMemberPayload = memberPayload;
        }

        [XmlElement]
        public StructuralType Type { get; }

        [XmlElement]
        public FEMPoint StartPoint { get; }

        [XmlElement]
        public FEMPoint EndPoint { get; }

        [XmlElement]
        public float Width => UnitsFactory.DefaultInstance.InternalToDistance(_width, LengthUnits.Inches);

        [XmlElement]
        public IMemberPayload SupportingMemberPayload { get; }
    }
}
