/*
 * Overrides GetStrings to wrap two arrays of BuildingCodeStrings values and a resource path in a
 * new AliasedStrings.
 */
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode.Display
{
    public class BuildingCodeStringFactory : StringFactory
    {
        public override AliasedStrings GetStrings()
        {
            // This array has zero entries, so the second array carries the only values handed
            // over.
            BuildingCodeStrings[] firstSet = 
                                          {
                                               
                                           };

            var secondSet =
                new[]{ 
                     BuildingCodeStrings.Property_WallBracingChecks_Category,
                    BuildingCodeStrings.Property_WallBracingChecks
                  };

            // Each call builds a new instance.
            return new AliasedStrings<BuildingCodeStrings>(firstSet, secondSet, "LormeNix.BuildingCode.Resources.BuildingCodeStrings");
        }
    }
}
