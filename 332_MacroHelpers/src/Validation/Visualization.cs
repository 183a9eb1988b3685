namespace MacroHelpers.Validation
{
    /// <summary>
    /// Various different Handler options for adding validation pieces.
    /// </summary>
    public enum Visualization
    {
        None,
        Truss,
        Wall,
        Plane,
        EngTrace,
    }
}
