using LormeNix.Foundation.Units;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// A line load applied to a member from Start to End, varying linearly between its start and
    /// end magnitudes (force per length).
    /// </summary>
    public interface IDistributedLoad : ILoad
    {
        LoadType LoadType { get; }

        LoadOriginType Origin { get; }

        LoadApplicationDirection Direction { get; }

        float Start(LengthMeasurementUnit lengthUnit);

        float End(LengthMeasurementUnit lengthUnit);

        float StartMagnitude(ForceMeasurementUnit forceUnit, LengthMeasurementUnit lengthUnit);

        float EndMagnitude(ForceMeasurementUnit forceUnit, LengthMeasurementUnit lengthUnit);
    }
}
