using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic;
using LormeNix.Common.BusinessLogic.OperationsCostsManagement;
using LormeNix.Common.BusinessLogic.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.ConfigurationBlocks.Elements;
using LormeNix.Common.ConfigurationBlocks.Logic;
using LormeNix.Common.DataAccess;
using LormeNix.Common.DataAccess.OperationsCostsManagement;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Xunit;

namespace Suite.Tests
{
    // Parts 074 (LormeNix.Common.DataAccess), 122 (LormeNix.Common.BusinessLogic) and 230
    // (LormeNix.Common.ConfigurationBlocks): the common entities' DACs, their controllers and the
    // rate type and settings block elements. No SQL Server here: a database job runs up to
    // DatabaseFactoryWrapper.CreateDatabase, which fails on a closed loopback port.
    public sealed class CommonBusinessLogicTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";

        // As the suite's initializers join the factories of a part.
        static CommonBusinessLogicTests()
        {
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new CommonDACFactory() });
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new CommonBCFactory() });
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureNonEntityBCFactory() });
        }

        private static IDataContext UnreachableContext => DataContextBuilder.Create(Unreachable);

        private static T Controller<T>(string entityName) where T : class => (T)BCMapper.Instance.GetBC(UnreachableContext, entityName);

        private static void AssertStopsAtTheServer(Exception exception)
        {
            Assert.IsAssignableFrom<SqlException>(Assert.IsType<DatabaseNotFoundException>(exception).InnerException);
        }

        // Tax rate types ------------------------------------------------------------------------------

        private static TaxRateType NewTaxRateType()
        {
            var block = new ConfigurationBlock(ConfigurationBlockTypeIds.Costing, Guid.NewGuid());
            return (TaxRateType)Controller<TaxRateTypeBC>(nameof(TaxRateType)).CreateEntityByParent(block);
        }

        private static TaxRateTypeEffectiveDate AddDate(TaxRateType taxRateType, int daysFromToday)
        {
            var date = EffectiveDate(taxRateType, daysFromToday);
            TaxRateTypeBC.AddTaxRateTypeEffectiveDate(taxRateType, date);
            return date;
        }

        private static TaxRateTypeEffectiveDate EffectiveDate(TaxRateType taxRateType, int daysFromToday)
        {
            return new TaxRateTypeEffectiveDate(Guid.NewGuid(), taxRateType.Id, DateTime.Today.AddDays(daysFromToday), 5m, SqlBinary.Null);
        }

        private static string Refusal(BrokenRule rule)
        {
            Assert.NotNull(rule);
            Assert.Equal("EffectiveDate", rule.PropertyName);
            return rule.MessageOrMessageID;
        }

        [Fact]
        public void AnEffectiveDateEqualToAnotherOrInThePastIsRefusedAndTheOnlyOneStays()
        {
            var taxRateType = NewTaxRateType();
            var today = Assert.Single(taxRateType.EffectiveDates);
            Assert.Equal(DateTime.Today, today.EffectiveDate);

            Assert.Equal("TaxRateType_EffectiveDate_CannotRemoveTheOnlyLeft", Refusal(TaxRateTypeBC.CanRemoveTaxRateTypeEffectiveDate(taxRateType, today)));

            AddDate(taxRateType, 30);
            Assert.Equal("TaxRateType_EffectiveDate_NotUnique", Refusal(TaxRateTypeBC.IsEffectiveDateValid(taxRateType, EffectiveDate(taxRateType, 30))));
            Assert.Equal("TaxRateType_EffectiveDate_Invalid", Refusal(TaxRateTypeBC.IsEffectiveDateValid(taxRateType, EffectiveDate(taxRateType, -1))));
            Assert.Null(TaxRateTypeBC.IsEffectiveDateValid(taxRateType, EffectiveDate(taxRateType, 60)));
        }

        [Fact]
        public void ANewEffectiveDateMayNotComeBeforeTheLatestFixedOne()
        {
            var taxRateType = NewTaxRateType();
            AddDate(taxRateType, 30);

            Assert.Equal("TaxRateType_EffectiveDate_Invalid", Refusal(TaxRateTypeBC.IsEffectiveDateValid(taxRateType, EffectiveDate(taxRateType, 10))));

            // An editable date is the last candidate: a date after today but before the fixed one passes.
            taxRateType.EffectiveDates[0].IsEditable = true;
            Assert.Null(TaxRateTypeBC.IsEffectiveDateValid(taxRateType, EffectiveDate(taxRateType, 10)));

            // The only date of a tax rate type may hold any date.
            var single = NewTaxRateType();
            single.EffectiveDates[0].EffectiveDate = DateTime.Today.AddDays(-5);
            Assert.Null(TaxRateTypeBC.IsEffectiveDateValid(single, single.EffectiveDates[0]));
        }

        [Fact]
        public void TheCurrentEffectiveDateGoesOnlyWhenAnEarlierOneIsLeft()
        {
            var taxRateType = NewTaxRateType();
            var current = taxRateType.EffectiveDates[0];
            var later = AddDate(taxRateType, 30);

            Assert.Same(current, taxRateType.CurrentEffectiveDate);
            Assert.Equal("TaxRateType_EffectiveDate_CannotRemoveTheOnlyLeft", Refusal(TaxRateTypeBC.CanRemoveTaxRateTypeEffectiveDate(taxRateType, current)));
            Assert.Null(TaxRateTypeBC.CanRemoveTaxRateTypeEffectiveDate(taxRateType, later));

            AddDate(taxRateType, -10);
            Assert.Null(TaxRateTypeBC.CanRemoveTaxRateTypeEffectiveDate(taxRateType, current));

            // Removal matches by id.
            TaxRateTypeBC.RemoveTaxRateTypeEffectiveDate(taxRateType, new TaxRateTypeEffectiveDate(later.Id));
            Assert.DoesNotContain(later, taxRateType.EffectiveDates);
            Assert.Equal(2, taxRateType.EffectiveDates.Count);
        }

        // Selection list items ------------------------------------------------------------------------

        private static readonly List<string> Messages = new List<string> { "OutOfRange", "CannotParse", "2", "3", "4", "NotADecimal", "NotAFloat" };

        private static List<BrokenRule> Check(DataType dataType, string value, bool isSaving = true)
        {
            var category = new ApplicationSelectionListCategory(Guid.NewGuid()) { DataType = dataType };
            var item = new ApplicationSelectionListItem(Guid.NewGuid(), value, 0, category.Id);
            var rules = new List<BrokenRule>();
            ApplicationSelectionListItemBC.CheckValidation(item, category, rules, Messages, isSaving);
            return rules;
        }

        [Fact]
        public void ANumericItemThatDoesNotParseGetsTheParseRuleAndAnEmptyOneNone()
        {
            var rule = Assert.Single(Check(DataType.Numeric, "12x"));
            Assert.Equal("CannotParse", rule.MessageOrMessageID);
            Assert.Equal("Value", rule.PropertyName);

            Assert.Empty(Check(DataType.Numeric, ""));
            Assert.Empty(Check(DataType.Numeric, "12"));
        }

        [Fact]
        public void EachDataTypeChecksItsOwnRangeAndFormat()
        {
            // An unparsable date is also out of range; a date before 1753 only out of range.
            Assert.Equal(new[] { "CannotParse", "OutOfRange" }, Check(DataType.Date, "someday").Select(r => r.MessageOrMessageID));
            var tooEarly = Assert.Single(Check(DataType.Date, "1700-01-01"));
            Assert.Equal("OutOfRange", tooEarly.MessageOrMessageID);
            Assert.Equal(2, tooEarly.Parameters.Count);

            // Text is too long only when saving.
            var longText = new string('x', 256);
            Assert.Equal(new[] { "0", "255" }, Assert.Single(Check(DataType.Text, longText)).Parameters);
            Assert.Empty(Check(DataType.Text, longText, false));

            // Currency falls to the decimal check, whose failure is reported on MaxRange.
            var notDecimal = Assert.Single(Check(DataType.Currency, "ten"));
            Assert.Equal("NotADecimal", notDecimal.MessageOrMessageID);
            Assert.Equal("MaxRange", notDecimal.PropertyName);

            // Lengths lie within plus or minus 9999.9999.
            Assert.Equal("OutOfRange", Assert.Single(Check(DataType.Length, "10000")).MessageOrMessageID);
            Assert.Empty(Check(DataType.Length, "-9999.9999"));
            Assert.Equal("NotAFloat", Assert.Single(Check(DataType.Length, "far")).MessageOrMessageID);

            // A boolean's text is read as a number and an unparsable one passes.
            Assert.Empty(Check(DataType.Boolean, "yes"));
            Assert.Empty(Check(DataType.SelectionList, "anything"));
        }

        // Rate types --------------------------------------------------------------------------------

        private static DataTable RateTypeRows(Guid id, Guid typeId, Guid blockId)
        {
            var table = new DataTable();
            table.Columns.Add("RateTypesID", typeof(Guid));
            table.Columns.Add("TypeName", typeof(string));
            table.Columns.Add("IsActive", typeof(bool));
            table.Columns.Add("SystemSelectionListsID", typeof(Guid));
            table.Columns.Add("BlocksID", typeof(Guid));
            table.Columns.Add("RecordVersion", typeof(byte[]));
            table.Rows.Add(id, "Volume discount", true, typeId, blockId, new byte[] { 0, 0, 0, 0, 0, 0, 7, 209 });
            return table;
        }

        [Fact]
        public void ABatchRowBecomesARateTypeAndSavingItRunsToTheServer()
        {
            Guid id = Guid.NewGuid(), blockId = Guid.NewGuid();
            var controller = Controller<ICreateBatchLoadEntityBC>(nameof(RateType));
            RateType rateType;
            using (var reader = new TypedDataReader(RateTypeRows(id, SystemSelectionListItemIds.Discount, blockId).CreateDataReader()))
            {
                Assert.True(reader.Read());
                rateType = Assert.IsType<RateType>(controller.CreateBatchLoadEntity(reader));
            }

            Assert.Equal(id, rateType.Id);
            Assert.Equal("Volume discount", rateType.Name);
            Assert.True(rateType.IsActive);
            Assert.Equal(SystemSelectionListItemIds.Discount, rateType.TypeId);
            Assert.Equal(blockId, rateType.ConfigurationBlockId);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 7, 209 }, rateType.TimeStamp.Value);

            // The controller checks the name against the block's rate types first: that query is
            // the first server call, and its failure comes back as a rule.
            var failure = Assert.Single(((RateTypeBC)controller).Insert(rateType));
            AssertStopsAtTheServer(failure.Exception);

            // The insert itself, which the controller runs after a passing check.
            var dac = Assert.IsType<RateTypeDAC>(DACFactory.Instance.Create(nameof(RateType)));
            dac.DataContext = UnreachableContext;
            AssertStopsAtTheServer(Record.Exception(() => dac.Insert(rateType)));
        }

        [Fact]
        public void ANewRateTypeTakesItsBlockAndType()
        {
            var block = new ConfigurationBlock(ConfigurationBlockTypeIds.Costing, Guid.NewGuid());
            var markup = new ApplicationSelectionListItem(SystemSelectionListItemIds.Markup);

            var rateType = Assert.IsType<RateType>(RateTypeBC.CreateEntityByParent(block, markup));
            Assert.Same(block, rateType.ConfigurationBlock);
            Assert.Equal(block.Id, rateType.ConfigurationBlockId);
            Assert.Equal(markup.Id, rateType.TypeId);
            Assert.True(rateType.IsActive);

            Assert.Null(RateTypeBC.CreateEntityByParent(block, null));
            Assert.Null(RateTypeBC.CreateEntityByParent(new RateType(), markup));
        }

        // Block elements of part 230 ------------------------------------------------------------------

        [Fact]
        public void TheRateTypeAndSettingsElementsStandInTheCostingAndCompaniesBlocks()
        {
            var company = new Organization(Guid.NewGuid(), "North") { IsOperatingCompany = true };
            var costing = new ConfigurationBlock(ConfigurationBlockTypeIds.Costing, company.Id) { Organization = company };
            var companies = new ConfigurationBlock(ConfigurationBlockTypeIds.Companies, company.Id) { Organization = company };
            company.Blocks.Add(costing);
            company.Blocks.Add(companies);

            Assert.Same(costing, ConfigurationBlockManagerBC.GetInOrganizationByType<RateTypeConfigurationBlockElement>(company));
            Assert.Same(companies, ConfigurationBlockManagerBC.GetInOrganizationByType<SettingsConfigurationBlockElement>(company));
        }

        [Fact]
        public void TheSettingsElementCopiesAndDeletesABlocksSettingsOnTheServer()
        {
            var parent = new ConfigurationBlock(ConfigurationBlockTypeIds.Companies, Guid.NewGuid());
            var block = new ConfigurationBlock(ConfigurationBlockTypeIds.Companies, Guid.NewGuid());
            var element = new SettingsConfigurationBlockElementBC { DataContext = UnreachableContext };

            // The copy's failure comes back as a technical rule.
            var failure = Assert.Single(element.Insert(block, parent));
            Assert.Equal("TechnicalException", failure.MessageOrMessageID);
            AssertStopsAtTheServer(failure.Exception);

            AssertStopsAtTheServer(Record.Exception(() => element.Delete(block)));
            Assert.Throws<ArgumentNullException>(() => element.DataContext = null);
        }

        [Fact]
        public void MergingRateTypesReadsTheSourceBlocksDiscountsOnTheServer()
        {
            var element = new RateTypeConfigurationBlockElementBC { DataContext = UnreachableContext };
            var source = new ConfigurationBlock(ConfigurationBlockTypeIds.Costing, Guid.NewGuid());

            Assert.Null(element.Merge(source, null));
            AssertStopsAtTheServer(Record.Exception(() => element.Merge(source, new ConfigurationBlock(ConfigurationBlockTypeIds.Costing, Guid.NewGuid()))));
        }
    }
}
