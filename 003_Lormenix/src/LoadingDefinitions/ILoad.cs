using LormeNix.Foundation.Units;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// What every load of a member tells a design engine (part 071): its type, where on the member's
    /// section it is applied, and where it came from (the source's name and id, and the user's note).
    /// </summary>
    public interface ILoad
    {
        LoadType LoadType { get; }

        LoadApplication LoadApplication { get; }

        string Source { get; }

        string SourceID { get; }

        string UserLoadNote { get; }
    }

    /// <summary>
    /// Where on the member's section a load is applied.
    /// </summary>
    public sealed class LoadApplication
    {
        public LoadApplication(MemberLoadLocation loadLocation)
        {
            LoadLocation = loadLocation;
        }

        public MemberLoadLocation LoadLocation { get; private set; }
    }

    /// <summary>
    /// The face of the member a load bears on; a side load is on its front or back.
    /// </summary>
    public enum MemberLoadLocation
    {
        Top,
        Bottom,
        FrontSide,
        BackSide,
        // The places the single member design engine (part 184) tells apart: on the top chord, hung
        // from or floating beside the member, and its own names of the side faces.
        OnTopChord,
        Floating,
        Hanging,
    }

    /// <summary>
    /// A load along the axis of a column, with its eccentricities about the strong and weak axes
    /// (swapped when the product is rotated).
    /// </summary>
    public interface IAxialLoad : ILoad
    {
        LoadOriginType Origin { get; }

        float Magnitude(ForceMeasurementUnit forceUnit);

        float EccentricityStrongAxis(bool productRotated, LengthMeasurementUnit lengthUnit);

        float EccentricityWeakAxis(bool productRotated, LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// A line load on a sloped member, whose magnitudes can also be read projected on the horizontal
    /// and along the slope.
    /// </summary>
    public interface IDistributedLoadSloped : IDistributedLoad
    {
        float StartMagnitudeProjected(ForceMeasurementUnit forceUnit, LengthMeasurementUnit lengthUnit);

        float EndMagnitudeSlope(ForceMeasurementUnit forceUnit, LengthMeasurementUnit lengthUnit);
    }
}
