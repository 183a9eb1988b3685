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
    }
}
