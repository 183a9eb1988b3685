using System.Drawing;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// The wood wall as its members and external components (holdowns, ...) reach it: its actual
    /// length and the wall x of a point of its elevation view.
    /// </summary>
    public interface IInteractiveWoodWall : Daldaren.ServiceInterfaces.IElevationViewCommonWall, Daldaren.ServiceInterfaces.IEntity
    {
        /// <summary>The lines of the wall's faces and the segment through its middle.</summary>
        Daldaren.Geometry.LineEq PrimaryLine { get; }

        Daldaren.Geometry.LineEq SecondaryLine { get; }

        Daldaren.Geometry.LineSeg CenterSegment { get; }

        /// <summary>The heights of the wall's top and bottom plates.</summary>
        float GetTopPlateHeight();

        float GetBottomPlateHeight();

        /// <summary>The material of the wall's studs.</summary>
        Daldaren.Materials.NonDesignMaterialSelection WallStudMaterial { get; }

        float GetActualLength();

        float GetLocalWallXElevView(PointF elevPt);

        /// <summary>Whether the wall is framed in the field or made as panels.</summary>
        Daldaren.ServiceInterfaces.FabricationType WallFabricationType { get; }
    }
}
