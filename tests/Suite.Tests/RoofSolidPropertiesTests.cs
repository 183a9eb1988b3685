using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 065 (PropertiesRoofSolid.dll). No K5 job reaches it; this is the rule its material
    // helper rests on. Its materials can't be made here: the consider lists read the makers' ids
    // from the suite's string table, which does not ship.
    public class RoofSolidPropertiesTests
    {
        [Fact]
        public void RoofMembersInTheirOwnCategoriesCarryNoMemberAnalysis()
        {
            RoofSolidProperties[] members = { new RoofFasciaProperties(), new RoofBeamProperties(), new RoofJoistProperties() };
            foreach (RoofSolidProperties member in members)
            {
                Assert.False(member.IsMemberAnalysisInfoApplicable);
                Assert.Null(member.AnalysisInfo);
            }
        }
    }
}
