using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What a slice of the building envelope is (part 134's envelope generator).
    /// </summary>
    public enum BuildingSliceType
    {
        Invalid,
        Structural,
        Buffer,
        Overhang
    }

    /// <summary>
    /// What obstructs the load (snow drift) on a roof (part 134).
    /// </summary>
    public enum LoadObstructionType
    {
        Parapet
    }

    /// <summary>
    /// An obstruction of the roof load found by the envelope generator (part 134).
    /// </summary>
    public interface IEnvelopeLoadObstructionInfo
    {
        LoadObstructionType ObstructionType { get; }

        PolygonN Polygon { get; }

        IEnumerable<IEntity> Entities { get; }

        LineSeg Segment { get; }

        float MaxHeight { get; set; }

        bool ForDriftOnly { get; }

        LineSeg DirectionLine { get; set; }
    }
}
