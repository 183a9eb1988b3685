using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.ManagementOutputDataProvider;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Xunit;

namespace Suite.Tests
{
    // The management report data items (part 119).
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

    // The report engine's Management data provider (part 044).
    public sealed class ManagementOutputDataProviderTests
    {
        private const string ProviderFile = "LormeNix.Management.Reporting.ManagementOutputDataProvider.dll";

        [Fact]
        public void TheEngineFindsTheProviderBesideItUnderTheRegionManagement()
        {
            Assert.Contains(DataProviderHelper.RegionMappings, m => m.AssemblyName == ProviderFile && m.RegionKey == "management");
            Assert.Equal(ProviderFile, DataProviderHelper.GetAssemblyName(DataProviderHelper.GetRegionFromConnectionString("Region=Management")));
        }

        [Fact]
        public void CurrentUserIsTheSignedInUsersNameAndABlankNameGivesNoValue()
        {
            User before = ApplicationModel.CurrentUser;
            try
            {
                string value;
                ApplicationModel.CurrentUser = new User { UserName = "ann" };
                Assert.True(new CurrentUserSymbol().Evaluate(new ReadOnlyCollection<DataContextPart>(new List<DataContextPart>()), out value));
                Assert.Equal("ann", value);

                ApplicationModel.CurrentUser = new User { UserName = " " };
                Assert.False(new CurrentUserSymbol().Evaluate(new ReadOnlyCollection<DataContextPart>(new List<DataContextPart>()), out value));
            }
            finally
            {
                ApplicationModel.CurrentUser = before;
            }
        }

        private static BusinessPropertyMetadata AddProperty(string name, Type dataType)
        {
            var owner = new BusinessObjectMetadata(Guid.NewGuid(), "Order", "Orders", "LormeNix.Orders", true, null, null, null, false, false);
            var property = new BusinessPropertyMetadata(Guid.NewGuid(), owner.Id, name, name, null, null, dataType, false, false, false, null, false,
                Guid.Empty, Guid.Empty, null, null, null, null, Guid.Empty, string.Empty, null, null, null, null, false, null, false, false, false, false,
                false, false, false, false, false, false, false, false, false, null, false, false, null, false, false, false, false, false, Guid.Empty);
            owner.Properties.Add(property);
            Metadata.Instance.Entities.Add(owner);
            return property;
        }

        [Fact]
        public void AUserDefinedFieldsListIsGivenAgainOnASecondAsk()
        {
            var field = AddProperty("Colour", typeof(string));
            field.DynamicId = Guid.NewGuid().ToString();
            var lists = new GadgetSelectionList();

            lists.GetSpecificGadgetList(field.Id);
            var again = lists.GetSpecificGadgetList(field.Id);

            Assert.Equal(field.Id, again.Id);
            Assert.Equal("Colour", again.DisplayName);
        }

        [Fact]
        public void AListsValuesCanBeAskedBeforeTheListItself()
        {
            var flag = AddProperty("Rush", typeof(bool));

            var values = new GadgetSelectionList().GetSelectionListValues(flag.Id);

            Assert.Equal(new object[] { true, false }, values.Values.Select(v => v.Value));
        }

        [Fact]
        public void AReportDataSetGoesToTheServerAndNeedsItsSelection()
        {
            var selection = new List<DataContextPart> { new DataContextPart(DataContextType.Project, "5", DataContextValueType.Id) };

            // The transaction manager asks for the database connection: no server is set up here.
            Exception stopped = Assert.Throws<ServiceException>(() => DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Projects, selection));
            Assert.IsType<DatabaseNotFoundException>(stopped.InnerException);
            Exception unset = Assert.Throws<Exception>(() => DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Projects, null));
            Assert.Equal("Context type is not set", unset.Message);
        }
    }
}
