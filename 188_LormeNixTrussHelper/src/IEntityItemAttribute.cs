namespace LormeNix.TrussHelper;

/// <summary>
/// Represents an entity list item
/// </summary>
public interface IEntityItemAttribute
{
    /// <summary>
    /// The name of the item
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The value of the item
    /// </summary>
    object Value { get; }
}
