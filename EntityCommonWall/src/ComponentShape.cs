using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>The kinds of engineered component a wall shows the shape of in plan.</summary>
    public enum EngineeredComponentType
    {
        Studs,
        ShearPanel,
        Header
    }

    /// <summary>
    /// The shape in plan of an engineered component of a wall (a group of critical studs, a shear
    /// panel, a header): its outline in the model, its plies and its kind.
    /// </summary>
    public class ComponentShape
    {
        public PolygonN WorldPlanPolygon { get; set; }

        public int ComponentPly { get; set; }

        public EngineeredComponentType ShapeType { get; set; }
    }
}
