using System.Collections;
using System.Xml;
using Daldaren.Engineering;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The way a pressure acts on its surface.
    /// </summary>
    public enum PressureDirection
    {
        PRESSURE_DIRECTION_DOWN,
        PRESSURE_DIRECTION_UP,
        // The snow pressures' name for the downward value.
        Downward = PRESSURE_DIRECTION_DOWN,
    }

    /// <summary>
    /// One pressure over a zone division: its value, direction, load case and geometry.
    /// </summary>
    public interface IPressure
    {
        PressureDirection Direction { get; }

        float PressureValue { get; }

        float PressureValueAtPoint(Point3D p3D);

        LineSeg3D DirectionPressureIncrease { get; }

        LoadCaseComponent LoadCaseComponentType { get; }

        bool ShouldScaleUsingEffectiveArea();

        float CalcEffectiveAreaScalingFactor(float effectiveArea);

        void DebugDump(XmlTextWriter writer);

        PressureDisplayData DisplayData { get; }

        PressureGeometry PressureGeometry { get; }

        Hashtable CreationParameters { get; }
    }

    /// <summary>
    /// A part of a zone's polygon carrying its pressures; divisions of one zone are ordered by
    /// RelativeOrder.
    /// </summary>
    public interface IPressureZoneDivision
    {
        Polygon3DImmutable Polygon { get; }

        ushort RelativeOrder { get; }

        IPressure[] GetPressures();
    }

    /// <summary>
    /// The surface a pressure acts on.
    /// </summary>
    [System.Serializable]
    public class PressureGeometry
    {
        public PressureGeometry(Polygon3DImmutable poly)
        {
            Poly3D = poly;
        }

        public Polygon3DImmutable Poly3D { get; }
    }
}
