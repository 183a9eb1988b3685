namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Display properties that show several objects' properties merged as one: their children are
    /// the merged objects, not parts of one object, so walks of a properties tree (the property
    /// grids' search and tree) do not go into them.
    /// </summary>
    public interface IMergedPropertiesDisplay
    {
    }
}
