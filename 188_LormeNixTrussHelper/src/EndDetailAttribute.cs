namespace LormeNix.TrussHelper;

/// <summary>
/// Represents a joint detail
/// </summary>
public class EndDetailAttribute : IEndDetailAttribute
{
    /// <summary>
    /// Lookup value
    /// </summary>
    private int _lookupValue;

    /// <summary>
    /// Description of the joint detail
    /// </summary>
    private string _description;

    /// <summary>
    /// Location of detail
    /// </summary>
    private DetailLocation _location;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="description">The Description of a detail</param>
    /// <param name="location">The Location of a detail</param>
    /// <param name="lookupValue">The value of a lookup table</param>
    public EndDetailAttribute(string description, DetailLocation location, int lookupValue)
    {
        // Fields are set only here and exposed read-only, so a detail never changes after
        // construction.
        _lookupValue = lookupValue;
        _description = description;
        // The description is stored as given; null is not rejected or replaced.
        _location = location;
    }

    /// <summary>
    /// Returns the Lookup value
    /// </summary>
    public int LookupValue => _lookupValue;

    /// <summary>
    /// Returns the detail Description
    /// </summary>
    public string Description => _description;

    /// <summary>
    /// Returns the detail Location
    /// </summary>
    public DetailLocation Location => _location;
}
