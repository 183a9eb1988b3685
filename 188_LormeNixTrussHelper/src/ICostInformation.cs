namespace LormeNix.TrussHelper;

/// <summary>
/// Cost information about the truss itself
/// </summary>
public interface ICostInformation
{
    /// <summary>
    /// The material cost of the truss
    /// </summary>
    float MaterialCost { get; }

    /// <summary>
    /// The labor cost of the truss
    /// </summary>
    float LaborCost { get; }

    /// <summary>
    /// The labor workunit of the truss
    /// </summary>
    float LaborWorkUnit { get; }

    /// <summary>
    /// The sell price of the truss
    /// </summary>
    float SellPrice { get; }

    /// <summary>
    /// Whether the cost information is considered to be up-to-date
    /// </summary>
    bool IsCurrent { get; }
}
