using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A roof plane of the building's envelope and the entities that carry it.
    /// </summary>
    public interface IRoofEnvelopePolygon : IEnvelopePolygon
    {
        /// <summary>
        /// The kind of roof line along each edge of the polygon, by edge index.
        /// </summary>
        Daldaren.Entity.RoofLineType[] LineTypes { get; }

        /// <summary>
        /// The obstructions (parapets, walls) that the envelope generator finds on this roof.
        /// </summary>
        List<IEnvelopeLoadObstruction> EnvelopeLoadObstructionCollection { get; }
    }

    /// <summary>
    /// The plan size of the structure a loading standard computes its pressures for.
    /// </summary>
    [System.Serializable]
    public class StructuralSize
    {
        public float EastWestLength { get; set; }

        public float NorthSouthLength { get; set; }
    }

    /// <summary>
    /// The building's envelope as the loading standards read it: its size and its roof planes.
    /// </summary>
    public class BuildingEnvelope
    {
        public BuildingEnvelope(StructuralSize structuralSize, IEnumerable<IRoofEnvelopePolygon> roofEnvelopePolygons)
        {
            StructuralSize = structuralSize;
            RoofEnvelopePolygons = roofEnvelopePolygons;
        }

        public StructuralSize StructuralSize { get; }

        public IEnumerable<IRoofEnvelopePolygon> RoofEnvelopePolygons { get; }
    }

    /// <summary>
    /// The base of a loading standard's zone factories: a zone entity (or none) for the roof
    /// planes of a building envelope.
    /// </summary>
    public abstract class PressureZoneEntityFactory<T> where T : PressureZoneEntity
    {
        public IEnumerable<T> CreateZones(BuildingEnvelope buildingEnvelope)
        {
            return CreateRoofZones(buildingEnvelope.RoofEnvelopePolygons ?? new IRoofEnvelopePolygon[0]);
        }

        protected abstract IEnumerable<T> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons);
    }
}
