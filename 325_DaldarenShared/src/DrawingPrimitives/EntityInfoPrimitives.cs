using System.Collections.Generic;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// One entity's drawing as the job hands it to the viewer primitives writer (part 296): the
    /// entity's type and label, the level that holds it, and the ids the writer gives the type and
    /// level names.
    /// </summary>
    public abstract class EntityInfoPrimitiveBase
    {
        public string EntityTypeName { get; set; }

        public ushort EntityTypeNameID { get; set; }

        public string ContainingLevelName { get; set; }

        public ushort ContainingLevelNameID { get; set; }

        public string EntityLabel { get; set; }
    }

    /// <summary>An entity's plan drawing: its 2D primitives.</summary>
    public class EntityInfo2D : EntityInfoPrimitiveBase
    {
        public PrimitiveBuffer Primitives { get; } = new PrimitiveBuffer();
    }

    /// <summary>An entity's 3D drawing: its solids and flat faces.</summary>
    public class EntityInfo3D : EntityInfoPrimitiveBase
    {
        public List<Solid3D> Solids { get; } = new List<Solid3D>();

        public List<Polygon3D> Polygons { get; } = new List<Polygon3D>();
    }
}
