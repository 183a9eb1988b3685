using Daldaren.Geometry;

namespace LormeNix.Utilities.XmlComparison
{
    /// <summary>
    /// Makes the compared nodes of a structure's geometry: a distance, a point and a polygon,
    /// each a packed float array compared within the distance tolerance (a point packs x and y,
    /// a polygon its points in order). Written from its callers (part 204's wall and truss header
    /// outputs).
    /// </summary>
    public sealed class StructureXmlComparableFactory
    {
        private const string ValueTextFormat = "{0:f4}";

        private static readonly StructureXmlComparableFactory instance = new StructureXmlComparableFactory();

        private StructureXmlComparableFactory()
        {
        }

        public static StructureXmlComparableFactory Instance
        {
            get { return instance; }
        }

        /// <summary>A length, in internal units.</summary>
        public XmlComparableBase CreateDistanceNode(string name, float value)
        {
            return new XmlComparablePackedFloatArray(name, 1, new float[] { value }, ValueTextFormat, Daldaren.Shared.Units.ToleranceDistance);
        }

        /// <summary>A point's x and y.</summary>
        public XmlComparableBase CreateFPointNode(string name, FPoint point)
        {
            return new XmlComparablePackedFloatArray(name, 2, new float[] { point.X, point.Y }, ValueTextFormat, Daldaren.Shared.Units.ToleranceDistance);
        }

        /// <summary>A polygon's points in order; an empty polygon gives an empty node.</summary>
        public XmlComparableBase CreatePolygonNode(string name, PolygonN polygon)
        {
            int count = polygon == null ? 0 : polygon.NumPoints;
            float[] values = new float[count * 2];
            for (int i = 0; i < count; i++)
            {
                values[2 * i] = polygon[i].X;
                values[2 * i + 1] = polygon[i].Y;
            }
            return new XmlComparablePackedFloatArray(name, 2, values, ValueTextFormat, Daldaren.Shared.Units.ToleranceDistance);
        }
    }
}
