namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A snow zone loaded alike over its whole roof plane; the reports read its pressure.
    /// </summary>
    public interface IBalancedSnowZone
    {
        float UniformSnowLoadPressure { get; }
    }
}
