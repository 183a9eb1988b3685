namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// How a 3D grip is drawn.
    /// </summary>
    public enum GripPointDrawType
    {
        MoveInside,
        // The marks part 020's 3D views draw a grip with.
        Rectangle,
        Diamond,
        Triangle,
    }

    /// <summary>
    /// A 3D point the user can grab and drag (part 193's prism ends in the 3D framing view).
    /// </summary>
    public class GripPoint
    {
        public GripPoint(Vector3DStruct location, GripPointDrawType drawType)
        {
            Coordinate = location;
            DrawType = drawType;
        }

        public Vector3DStruct Coordinate { get; }

        public GripPointDrawType DrawType { get; }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The selection filter category an entity is picked under.
    /// </summary>
    public enum SelectionFilter
    {
        None,
        Linear,
        // Part 204's selection categories: headers, openings and wood wall components.
        Header,
        Openings,
        WoodWallComponent,
    }

    /// <summary>
    /// The offset command's settings, handed to the entity it offsets.
    /// </summary>
    public class DisplayOffsetProperties
    {
    }
}
