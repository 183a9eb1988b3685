namespace LormeNix.TrussHelper;

/// <summary>
/// Represents a joint detail
/// </summary>
public interface IEndDetailAttribute
{
    /// <summary>
    /// The Lookup value
    /// </summary>
    int LookupValue { get; }

    /// <summary>
    /// The Description of the detail
    /// </summary>
    string Description { get; }

    /// <summary>
    /// The Location of the detail
    /// </summary>
    DetailLocation Location { get; }
}
