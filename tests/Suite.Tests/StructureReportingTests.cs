using System.Collections.Generic;
using System.Collections.ObjectModel;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 329 (OfsOutputDataProvider.dll; issue 64): a report's alphanumeric sort of its items by
    /// entity name, shorter numbers first.
    /// </summary>
    public class StructureReportingTests
    {
        static DataContextPart Part(object applicationData) => new DataContextPart { ApplicationData = applicationData };

        static IEntity Named(string name) => EngineeringProcessTests.Fake<IEntity>.Of(new Dictionary<string, object> { ["EntityName"] = name });

        [Fact]
        public void NinePrecedesTenAndAPartWithoutAnEntitySortsAsZeros()
        {
            DataContextPart nine = Part(Named("9")), ten = Part(Named("10")), none = Part("not an entity");
            var sorter = new BundleAlphaNumericSorter();
            sorter.Prepare(new ReadOnlyCollection<DataContextPart>(new List<DataContextPart> { ten, nine, none }), null);

            Assert.True(sorter.Compare(nine, ten) < 0);
            Assert.True(sorter.Compare(ten, nine) > 0);
            Assert.True(sorter.Compare(none, nine) < 0);
            Assert.Equal(0, sorter.Compare(none, Part(Named("000"))));
        }
    }
}
