using LormeNix.Foundation.Units;

namespace LormeNix.Support
{
    /// <summary>
    /// A point of a member analog: its horizontal location along the member and how it is held.
    /// A node with a vertical restraint is tied down and is never released on uplift.
    /// </summary>
    public interface INode
    {
        float Location(LengthMeasurementUnit lengthUnit);

        SupportFixity Fixity { get; }

        bool VerticalRestraint { get; }

        SupportReleaseState ReleaseState { get; }
    }
}
