using System.Collections.Generic;
using Daldaren.Geometry;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A custom detail kept in the truss detail library: its name, the design engine's
    /// information that builds it, its user-defined variables (with their limits), the polygons
    /// of its picture in the detail picker, and the loads that simulate it.
    /// </summary>
    public class TrussDetailTemplateProperties
    {
        public TrussDetailTemplateProperties(string detailName, ICustomDetailInformation designInformation, IEnumerable<ILineParameterVariable<float>> customVariables,
            List<PolygonN> imagePolygons, List<PointLoadTemplateProperties> pointLoadSimulationPropertiesList, List<LineLoadTemplateProperties> lineLoadSimulationPropertiesList)
        {
            DetailName = detailName;
            DesignInformation = designInformation;
            CustomVariables = customVariables;
            ImagePolygons = imagePolygons;
            PointLoadSimulationPropertiesList = pointLoadSimulationPropertiesList;
            LineLoadSimulationPropertiesList = lineLoadSimulationPropertiesList;
        }

        public string DetailName { get; }

        public ICustomDetailInformation DesignInformation { get; }

        public IEnumerable<ILineParameterVariable<float>> CustomVariables { get; }

        public List<PolygonN> ImagePolygons { get; }

        public List<PointLoadTemplateProperties> PointLoadSimulationPropertiesList { get; }

        public List<LineLoadTemplateProperties> LineLoadSimulationPropertiesList { get; }
    }

    /// <summary>
    /// A point load of a detail template that simulates the detail on the truss (a custom
    /// detail's settings and properties keep their own copies).
    /// </summary>
    public class PointLoadTemplateProperties
    {
        public PointLoadTemplateProperties(PointLoadTemplateProperties src)
        {
        }
    }

    /// <summary>
    /// A line load of a detail template that simulates the detail on the truss (a custom detail's
    /// settings and properties keep their own copies).
    /// </summary>
    public class LineLoadTemplateProperties
    {
        public LineLoadTemplateProperties(LineLoadTemplateProperties src)
        {
        }
    }
}
