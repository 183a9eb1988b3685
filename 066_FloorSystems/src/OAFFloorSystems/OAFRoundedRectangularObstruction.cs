/*
 * Describes a rounded-rectangle obstruction by combining a rectangular part and a circular part
 * with the shared obstruction data. Depth, Width and Radius are forwarded to those parts rather
 * than stored here, and this class reads nothing else from the parts.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    class OAFRoundedRectangularObstruction : OAFObstruction, IOAFRoundedRectangularObstruction
    {
        /// <summary>
        /// Both parts must be non-null before any of the three dimensions is read, since the
        /// getters dereference them without a check.
        /// </summary>
        private IOAFRectangularObstruction RectangleData { get; }
        private IOAFCircularObstruction CircleData { get; }

        internal OAFRoundedRectangularObstruction(string name, OAFObstructionType type, OAFObstructionOrientation orientation, FEMPoint startPoint, FEMPoint endPoint,
            float relativeHeight, IOAFRectangularObstruction rectangleData, IOAFCircularObstruction circleData)
            : base(name, type, orientation, startPoint, endPoint, relativeHeight)
        {
            // Both parts are read on every access to Depth, Width or Radius; they already give
            // inches.
            this.RectangleData = rectangleData;
            this.CircleData = circleData;
        }

        [XmlElement]
        public float Depth => RectangleData.Depth;

        [XmlElement]
        public float Width => RectangleData.Width;

        [XmlElement]
        public float Radius => CircleData.Radius;
    }
}
