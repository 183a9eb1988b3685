/*
 * Describes a circular obstruction by adding a radius to the shared obstruction data kept in
 * OAFObstruction. The radius is stored in internal units and converted to inches whenever it is
 * read.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    class OAFCircularObstruction : OAFObstruction, IOAFCircularObstruction
    {
        private float _radius;

        internal OAFCircularObstruction(string name, OAFObstructionType type, OAFObstructionOrientation orientation,
            FEMPoint startPoint, FEMPoint endPoint, float relativeHeight, float radius)
            : base(name, type, orientation, startPoint, endPoint, relativeHeight)
        {
            this._radius = radius;
        }

        /// <summary>
        /// Radius-only form: the base gets an empty name, Unspecified type and orientation, null
        /// points and float.MinValue height, so only Radius carries meaningful data.
        /// </summary>
        internal OAFCircularObstruction(float radius)
            : base(string.Empty, OAFObstructionType.Unspecified, OAFObstructionOrientation.Unspecified, null, null, float.MinValue)
        {
            this._radius = radius;
        }

        [XmlElement]
        public float Radius => UnitsFactory.DefaultInstance.InternalToDistance(_radius, LengthUnits.Inches);
    }
}
