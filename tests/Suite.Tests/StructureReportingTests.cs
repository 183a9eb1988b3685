using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
using LormeNix.Structure.Reporting.Truss;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 329 (OfsOutputDataProvider.dll): a report's alphanumeric sort of its items by
    /// entity name, shorter numbers first; and the report data sets of part 186, which the provider
    /// finds beside it by file name and answers a report's "select ... from" command with.
    /// </summary>
    public partial class StructureReportingTests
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

        [Fact]
        public void BearingDataSetListsItsSevenFieldsAndIsRefusedByTheLicence()
        {
            var dataSet = new LormeNix.Structure.Reporting.DataSets.BearingInfoDataSet();
            var fields = dataSet.GetDataSetItems();

            Assert.Equal(new[] { "TrussID", "Order", "Location", "Width", "SupportMember", "Reaction", "Uplift" }, fields.ConvertAll(field => field.FieldName));
            Assert.Equal(-1, fields[1].DefaultValue);
            Assert.False(dataSet.ValidLicensing);
        }

        [Fact]
        public void TrussQueryOfTheDataSetsAssemblyGivesTheTrussTableSchema()
        {
            // The provider finds the query by its key among the OfsQuery classes of the
            // "*DataSet*.dll" files beside it; that discovery loads WPF types, which Mono lacks.
            var query = new TrussQuery { Parameters = new LormeNixOutputCommand("select * from Truss").Parameters };
            Assert.Equal("truss", query.ReportingEngineKey.ToLower());

            IReportingTable table = query.CreateTable();
            table.AddDefaultRow();
            var fields = new OfsDataResult(table).FieldNames;
            Assert.Contains("Label", fields);
            Assert.Contains("LevelName", fields);
        }
    }
}
