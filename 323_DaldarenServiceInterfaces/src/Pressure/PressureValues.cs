using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The values of a pressure over a polygon: at a point, on average, and the line along which
    /// they grow.
    /// </summary>
    public interface IPressureValues
    {
        float CalculatePressure(Point3D point);

        float AveragePressure(Polygon3DImmutable polygon);

        LineSeg3D DirectionPressureIncrease { get; }
    }

    /// <summary>
    /// The same value everywhere; it grows in no direction (DirectionPressureIncrease is null).
    /// </summary>
    [System.Serializable]
    public sealed class UniformPressureValue : IPressureValues
    {
        private readonly float pressure;

        public UniformPressureValue(float pressure)
        {
            this.pressure = pressure;
        }

        public float CalculatePressure(Point3D point)
        {
            return pressure;
        }

        public float AveragePressure(Polygon3DImmutable polygon)
        {
            return pressure;
        }

        public LineSeg3D DirectionPressureIncrease
        {
            get { return null; }
        }
    }
}
