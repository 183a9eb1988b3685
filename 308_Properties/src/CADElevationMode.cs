// How a CAD object's base elevation is taken (part 193 names it in this namespace; written from
// its callers).
namespace Properties
{
    public enum CADElevationMode
    {
        ElevationAboveLevel,
        ElevationBelowLevel,
    }
}
