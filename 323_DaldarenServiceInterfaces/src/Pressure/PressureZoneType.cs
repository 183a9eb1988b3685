using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The kind of a pressure zone: its description and the display switch of its fill.
    /// </summary>
    public interface IPressureZoneType
    {
        string Description { get; }

        bool IsOverhangPressureZoneType { get; }

        Mask ZoneFillMask { get; }
    }

    /// <summary>
    /// The base of the zone kinds; each says whether its fill is drawn above the roof planes.
    /// </summary>
    public abstract class PressureZoneType : IPressureZoneType
    {
        public abstract string Description { get; }

        public abstract bool IsOverhangPressureZoneType { get; }

        public abstract Mask ZoneFillMask { get; }

        protected abstract bool ShouldDrawAboveRoofPlanes { get; }
    }
}
