using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Management.Reporting.Entities;
using Xunit;

namespace Suite.Tests
{
    // Issue 78: the management report data items (part 119).
    public sealed class ManagementReportEntitiesTests
    {
        [Fact]
        public void ContextIdsTakeTheTypeWrittenInAValueAndKeepEveryId()
        {
            IEnumerable<string> ids;
            var type = ContextHelper.GetContextIdsInfo(new List<string> { "(5,Structure)", "7" }, out ids);

            Assert.Equal(CommonBusinessObjectType.Structure, type);
            Assert.Equal(new[] { "5", "7" }, ids);
        }

        [Fact]
        public void ABareContextIdIsKeptAsIsWithNoType()
        {
            IEnumerable<string> ids;
            var type = ContextHelper.GetContextIdsInfo(new List<string> { "7" }, out ids);

            Assert.Null(type);
            Assert.Equal(new[] { "7" }, ids);
        }

        [Fact]
        public void AMissingStringIsItsKeyAndCharactersGoOnlyAsAWholeSubstring()
        {
            Assert.Equal("NoSuchKey", ResourceHelper.GetResourceString("NoSuchKey"));
            Assert.Equal("a-b", ResourceHelper.RemoveCharacters("a-b", "-x"));
            Assert.Equal("ab", ResourceHelper.RemoveCharacters("a-b", "-"));
        }
    }
}
