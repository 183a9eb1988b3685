/*
 * Gives the shared string factory a WoodWallStrings-keyed AliasedStrings over the same resource
 * base name that AddInStrings reads.
 */
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.AddIn.Resources.WoodWall
{
    public class WoodWallAddInStringFactory : StringFactory
    {
        public override AliasedStrings GetStrings()
        {
            return new AliasedStrings<WoodWallStrings>("LormeNix.AddIn.Resources.WoodWall.WoodWallResources");
        }
    }
}
