using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A lay-in gable truss's settings as the truss reports (part 186) read them: the lay-in gable
    /// contract (ILayinGableTruss, part 323) holds them untyped, since part 323 can't name this part's
    /// LayinGableTrussProperties.
    /// </summary>
    public static class LayinGableTrussEntityMembers
    {
        extension(ILayinGableTruss truss)
        {
            /// <summary>The truss's settings (spacing, member materials, ...).</summary>
            public LayinGableTrussProperties Properties
            {
                get { return truss.EntityProperties as LayinGableTrussProperties; }
            }
        }
    }
}
