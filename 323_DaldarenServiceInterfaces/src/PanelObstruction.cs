namespace Daldaren.ServiceInterfaces
{
    using Daldaren.Geometry;
    using Daldaren.ServiceInterfaces.IFCExporter.Walls;

    /// <summary>
    /// The cross-section of a panel obstruction: a circle, or any other outline as a polygon.
    /// </summary>
    public enum PanelObstructionCrossSection
    {
        Polygon,
        Circle,
    }

    /// <summary>
    /// Something that passes through a wall panel (part 193's CAD prism): walls cut holes for it
    /// and the exporters (parts 185, 204, 283) read its size and place.
    /// </summary>
    public interface IPanelObstruction
    {
        PanelObstructionCrossSection PanelObstructionShape { get; }

        /// <summary>The size at right angles to the back of the wall.</summary>
        float Depth { get; }

        /// <summary>The size along the back of the wall.</summary>
        float Width { get; }

        string HorizontalJustification { get; }

        string VerticalJustification { get; }

        bool PrimarySide { get; }

        LineSeg ObstructionCenterSeg { get; }

        bool CreateHoles { get; }

        FPoint ProfileCenter { get; }

        FPoint BottomLeftCornerInElevationView { get; }

        PanelObstructionIFCExportArgs PanelObstructionIFC(Transform3D parentTransform);

        /// <summary>The obstruction for the MCAD export: its mesh in the frame of the parent's
        /// transform (a wall's), with that transform.</summary>
        Daldaren.ServiceInterfaces.MCADExporter.PanelObstructionMCADExportArgs PanelObstructionMCAD(Transform3D parentTransform);
    }
}
