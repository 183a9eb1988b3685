using LormeNix.Foundation.Units;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// A point load applied to a member, at a horizontal location along it.
    /// </summary>
    public interface IConcentratedLoad : ILoad
    {
        LoadType LoadType { get; }

        LoadOriginType Origin { get; }

        LoadApplicationDirection Direction { get; }

        float Location(LengthMeasurementUnit lengthUnit);

        float Magnitude(ForceMeasurementUnit forceUnit);

        /// <summary>What the load comes from ("Wall", a member's kind), as the design engine (part 184) tells it.</summary>
        string LoadSourceType { get; }
    }
}
