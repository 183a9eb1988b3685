namespace LormeNix.TrussHelper;

/// <summary>
/// Represents geometric information about a truss camber
/// </summary>
public interface ICamberInfo
{
    /// <summary>
    /// The x-location of the camber.  This is the x-component of the nearest point on the line to the camber point
    /// </summary>
    float XLocation { get; }
    /// <summary>
    /// The distance from the line to the camber point
    /// </summary>
    float Camber { get; }
    /// <summary>
    /// Whether or not this camber applies to a bearing
    /// </summary>
    bool IsAtBearing { get; }
    /// <summary>
    /// Whether or not this camber applies to a bottom chord
    /// </summary>
    bool IsAtBottomChord { get; }
}
