using Daldaren.ServiceInterfaces.ConnectorGeom.CDE.Enums;

namespace Daldaren.ServiceInterfaces.ConnectorGeom.CDE
{
    /// <summary>
    /// One member of an engineered construct as the connector geometry exchange takes it: its kind,
    /// size, material, outline and slope.
    /// </summary>
    public class ConstructElementDTO
    {
        public ElementType Type { get; set; }

        public float Depth { get; set; }

        public float Thickness { get; set; }

        /// <summary>Whether the element lies flat (its depth and thickness are those lying flat).</summary>
        public bool IsOnFlat { get; set; }

        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material { get; set; }

        /// <summary>The element's outline in its construct's elevation.</summary>
        public LormeNix.Geometry.Ring Ring { get; set; }

        public float Slope { get; set; }
    }
}
