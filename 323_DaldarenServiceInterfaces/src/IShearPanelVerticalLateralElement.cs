/*
 * Declares a vertical lateral element that also reports its shear panel type, elevation, height,
 * start distance on the wall, and the wall's line segment.
 */
using Daldaren.DisplayableElements;

namespace Daldaren.ServiceInterfaces
{
    public interface IShearPanelVerticalLateralElement : IVerticalLateralElement
    {
        VerticalLateralShearPanelType ShearPanelType { get; }

        float PanelElevation { get; }

        float PanelHeight { get; }

        float StartDistanceOnWall { get; }

        Daldaren.Geometry.LineSeg GetWallLineSeg();
    }
}
