/*
 * Describes a rectangular obstruction by adding depth and width to the base obstruction data. Both
 * are held in internal units and converted to inches when read.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    class OAFRectangularObstruction : OAFObstruction, IOAFRectangularObstruction
    {
        private float _depth;
        private float _width;

        internal OAFRectangularObstruction(string name, OAFObstructionType type, OAFObstructionOrientation orientation, FEMPoint startPoint, FEMPoint endPoint, float relativeHeight, float depth, float width)
            : base(name, type, orientation, startPoint, endPoint, relativeHeight)
        {
            this._depth = depth;
            this._width = width;
        }

        /// <summary>
        /// Shape-only form: the base gets an empty name, Unspecified type and orientation, null
        /// points and float.MinValue height, so only Depth and Width carry meaningful data.
        /// </summary>
        internal OAFRectangularObstruction(float depth, float width)
            : base(string.Empty, OAFObstructionType.Unspecified, OAFObstructionOrientation.Unspecified, null, null, float.MinValue)
        {
            this._depth = depth;
            this._width = width;
        }

        /// <summary>
        /// Depth and Width convert independently on each read; nothing is cached.
        /// </summary>
        [XmlElement]
        public float Depth => UnitsFactory.DefaultInstance.InternalToDistance(_depth, LengthUnits.Inches);

        [XmlElement]
        public float Width => UnitsFactory.DefaultInstance.InternalToDistance(_width, LengthUnits.Inches);
    }
}
