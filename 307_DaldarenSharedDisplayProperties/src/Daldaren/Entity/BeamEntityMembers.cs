using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A beam's settings as the reports (part 186) and the structure integration (part 185) read
    /// them: the beam contract (IBeam, part 323) holds them untyped, since part 323 can't name this
    /// part's BeamProperties.
    /// </summary>
    public static class BeamEntityMembers
    {
        extension(IBeam beam)
        {
            /// <summary>The beam's settings (material, width, plies, build type, ...).</summary>
            public BeamProperties Properties
            {
                get { return beam.EntityProperties as BeamProperties; }
            }
        }
    }
}
