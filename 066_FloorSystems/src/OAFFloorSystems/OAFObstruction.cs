/*
 * Abstract base shared by the circular, rectangular and rounded-rectangular obstructions, holding
 * name, type, orientation, start and end points and relative height. Only the height is
 * unit-sensitive: it is kept in internal units and converted to inches on each read, while the
 * other values are returned exactly as passed.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    abstract class OAFObstruction : IOAFObstruction
    {
        private float _relativeHeight;

        /// <summary>
        /// Points may be null; the shape-only constructors of the subclasses pass null for both.
        /// </summary>
        internal OAFObstruction(string name, OAFObstructionType type, OAFObstructionOrientation orientation, FEMPoint startPoint, FEMPoint endPoint, float relativeHeight)
        {
            this.Name = name;
            this.Type = type;
            this.Orientation = orientation;
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            this._relativeHeight = relativeHeight;
        }

        [XmlElement]
        public string Name { get; }

        [XmlElement]
        public OAFObstructionType Type { get; }

        [XmlElement]
        public OAFObstructionOrientation Orientation { get; }

        [XmlElement]
        public FEMPoint StartPoint { get; }

        [XmlElement]
        public FEMPoint EndPoint { get; }

        [XmlElement]
        public float RelativeHeight => UnitsFactory.DefaultInstance.InternalToDistance(this._relativeHeight, LengthUnits.Inches);
    }
}
