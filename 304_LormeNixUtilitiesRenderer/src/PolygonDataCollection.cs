using System.Collections.ObjectModel;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Polygons produced by the hidden surface remover, in drawing order.
    /// </summary>
    public class PolygonDataCollection : Collection<PolygonData>
    {
    }
}
