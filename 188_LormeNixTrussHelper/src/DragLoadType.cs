namespace LormeNix.TrussHelper;

/// <summary>
/// Drag load type, can be uniform or total load
/// </summary>
public enum DragLoadType
{
    /// <summary>
    /// Member order fixes the underlying values, so reordering changes stored or compared values.
    /// </summary>
    Uniform,
    TotalLoad,
    // Part 189's names (the North American truss helper), each a new value after the ones above.
    Pressure,
}
