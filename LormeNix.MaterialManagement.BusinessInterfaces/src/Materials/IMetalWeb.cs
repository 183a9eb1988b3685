using System.Drawing;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A metal web, with its outline.
    /// </summary>
    public interface IMetalWeb : IMaterial
    {
        PointF[] Polygon { get; }

        float Depth { get; }
    }
}
