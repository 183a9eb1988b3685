using LormeNix.Defaults;
using LormeNix.Defaults.Utilities;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Engineering defaults (part 086, LormeNix.Utilities.Defaults.dll): the user level rules.
    /// </summary>
    public class EngineeringDefaultsTests
    {
        [Fact]
        public void LowerAndHigherUserLevelCompareTheLevelValuesAndEqualLevelsGiveTheFirst()
        {
            Assert.Equal(UserLevel.Advanced, BasicsUtils.GetLowerUserLevel(UserLevel.Advanced, UserLevel.Expert));
            Assert.Equal(UserLevel.Standard, BasicsUtils.GetLowerUserLevel(UserLevel.Expert, UserLevel.Standard));
            Assert.Equal(UserLevel.Expert, BasicsUtils.GetHigherUserLevel(UserLevel.Advanced, UserLevel.Expert));
            Assert.Equal(UserLevel.Expert, BasicsUtils.GetHigherUserLevel(UserLevel.Expert, UserLevel.Standard));

            Assert.Equal(UserLevel.Advanced, BasicsUtils.GetLowerUserLevel(UserLevel.Advanced, UserLevel.Advanced));
            Assert.Equal(UserLevel.Advanced, BasicsUtils.GetHigherUserLevel(UserLevel.Advanced, UserLevel.Advanced));
        }
    }
}
