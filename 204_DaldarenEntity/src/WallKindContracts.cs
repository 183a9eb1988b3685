// Contracts of part 204's wall, under the namespace its declarations name. No caller reached so
// far calls a member of them; each gains the members its callers read as they come in.
namespace Daldaren.Entity
{
    /// <summary>A wall as its components see it: a wall of one thickness between two faces
    /// (parts 185, 186 and 204).</summary>
    public partial interface ISimpleWall : Daldaren.ServiceInterfaces.IElevationViewCommonWall
    {
        bool IsLoadBearing { get; }

        /// <summary>The wall's thickness between its faces.</summary>
        float Thickness { get; }

        /// <summary>The lines of its primary and secondary faces, its reference line and its ends.</summary>
        Daldaren.Geometry.LineEq PrimaryLine { get; }

        Daldaren.Geometry.LineEq SecondaryLine { get; }

        Daldaren.Geometry.LineEq RefLine { get; }

        Daldaren.Geometry.LineEq LeftLine { get; }

        Daldaren.Geometry.LineEq RightLine { get; }
    }

    public partial interface IMergeableWall
    {
    }

    public interface IRebuildWall
    {
    }

    public interface IWallPlanCheckerEntity
    {
    }

    public interface IWallGlobalStudReference
    {
    }

    /// <summary>The wood wall as the structural helpers see it.</summary>
    public partial interface IWoodWallShared
    {
        /// <summary>The fabricated face on the wall's primary side.</summary>
        Daldaren.Geometry.LineSeg PrimaryFabricatedLineSegment { get; }
    }

    /// <summary>A common wall as the structural helpers see it.</summary>
    public interface ICommonWallShared
    {
    }

    /// <summary>A wall member listed in the wall's cut list (parts 103, 185, 186, 204 and 283):
    /// its material list entry gives the label's place.</summary>
    public interface IDisplayInWallCutList : Daldaren.ServiceInterfaces.IEntity
    {
        MaterialListItem MaterialListEntry { get; }
    }

    /// <summary>The label of a junction at a wall end (parts 186 and 204).</summary>
    public interface IJunctionLabel
    {
        /// <summary>The label that shows the junction's text.</summary>
        ILabel Label { get; }

        /// <summary>The plan point of the junction the label names.</summary>
        System.Drawing.PointF DefiningPoint { get; }

        /// <summary>The walls that meet at the junction (one for a wall end).</summary>
        System.Collections.Generic.IList<IWall> Walls { get; }

        void UpdateLabelLocation(System.Drawing.PointF location);

        Daldaren.Shared.DrawingPrimitives.DrawingBuffer GetDrawingBuffer(Daldaren.Shared.ViewType viewType, Daldaren.ServiceInterfaces.DrawingBufferArgs args);
    }
}
