namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The row and spacing limits of a screw in one member thickness.
    /// </summary>
    public interface IScrewPropertyValues : IFastenerPropertyValues
    {
        int MinRows { get; }

        int MaxRows { get; }

        int MinSpacing { get; }

        int MaxSpacing { get; }
    }
}
