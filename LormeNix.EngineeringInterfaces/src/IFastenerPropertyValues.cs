namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The spacing and penetration limits of a fastener in one member thickness.
    /// </summary>
    public interface IFastenerPropertyValues
    {
        float Thickness { get; }

        float Depth { get; }

        int Edge { get; }

        int End { get; }

        int Across { get; }

        int Along { get; }
    }
}
