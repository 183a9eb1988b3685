using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Controls;
using LormeNix.Admin.UI;
using LormeNix.Admin.UI.Dialogs.Companies;
using LormeNix.Admin.UI.Dialogs.Numbering;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Admin.UI.FacilityConfig.Values;
using LormeNix.Admin.UI.Rules;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.UI.Validation.Rules;
using Xunit;

namespace Suite.Tests
{
    public class AdminUITests
    {
        // A wall member type condition keeps its right value as the member's number in text, as the
        // selection converter writes it; it shows as that member's alias.
        [Fact]
        public void WallMemberConditionValue_ShowsTheMembersAlias()
        {
            var condition = new LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.ConditionBuilder
            {
                VariableLeft = new LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.ComponentDetailMapping
                {
                    OutputDataType = typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ComponentPieceWallMemberType).AssemblyQualifiedName
                }
            };

            object shown = new LormeNix.Admin.UI.Converters.VariableRightDisplayConverter().Convert(new object[] { condition, "4" }, typeof(string), null, CultureInfo.InvariantCulture);

            Assert.Equal(LormeNix.Fusion.Model.ApplicationModel.GetWallMemberTypeAlias(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ComponentPieceWallMemberType.BottomPlate), shown);
        }

        // A material condition's right value is blank until a material is picked, and clearing the
        // pick writes it blank again; blank reads back as no material.
        [Fact]
        public void MaterialConditionValue_BlankMeansNoMaterial()
        {
            var converter = new LormeNix.Admin.UI.Converters.VariableRightSelectionConverter();
            var materials = new System.Collections.Generic.List<LormeNix.MaterialManagement.BusinessModel.IMaterialModel>();

            object[] written = converter.ConvertBack(null, new[] { typeof(object), typeof(string) }, typeof(LormeNix.MaterialManagement.BusinessModel.IMaterialModel), CultureInfo.InvariantCulture);

            Assert.Equal(string.Empty, written[1]);
            Assert.Null(converter.Convert(new object[] { materials, written[1] }, typeof(object), typeof(LormeNix.MaterialManagement.BusinessModel.IMaterialModel), CultureInfo.InvariantCulture));
        }

        [Fact]
        public void DirectoryGroupSearch_SelectAllBeforeASearch_SelectsNothing()
        {
            var selection = new System.Collections.ArrayList();

            new LormeNix.Admin.UI.Dialogs.ADGroupSearch.ADGroupSearchViewModel().SelectAll(selection);

            Assert.Empty(selection);
        }

        [Fact]
        public void AdminModule_StartsOnlyWithAContainer()
        {
            Assert.Throws<ArgumentNullException>(() => new AdminModule().OnInitialized(null));
        }

        // With the licensing stand-in refusing, the modules that need the full licence are hidden;
        // a name on none of the lists never is.
        [Fact]
        public void ManagementLite_HidesTheDashboardModule_NotAnUnlistedName()
        {
            Assert.True(ManagementLiteHelper.IsHidden("DashboardModule"));
            Assert.False(ManagementLiteHelper.IsHidden("NoSuchModule"));
        }

        [Fact]
        public void AdminNamesTakeLettersDigitsUnderscoresDashesAndSpacesOnly()
        {
            var rule = new AlphanumericUnderscoreDashSpaceRule();

            Assert.True(rule.DoValidate("Truss-01 A", CultureInfo.InvariantCulture).IsValid);
            Assert.False(rule.DoValidate("a/b", CultureInfo.InvariantCulture).IsValid);
            Assert.False(rule.DoValidate(null, CultureInfo.InvariantCulture).IsValid);
        }

        // A trigger of an action that communicates with production offers only the statuses
        // valid for production; its default is the first of those.
        [Fact]
        public void OrderStatusTrigger_DefaultsToTheFirstStatusItOffers()
        {
            var quoted = new TransactionStatusIdValuePair(Guid.NewGuid(), Guid.NewGuid(), "Quoted", true, false, false);
            var released = new TransactionStatusIdValuePair(Guid.NewGuid(), Guid.NewGuid(), "Released", true, false, true);

            var trigger = new DisplayOTStatusTrigger(true, new[] { quoted, released });

            Assert.Same(released, trigger.OTStatus);
        }

        [Fact]
        public void SchemeXml_IsStoredTrimmed()
        {
            var scheme = new DisplayScheme(new MgmtScheme { XML = "<Scheme />" });

            scheme.XML = "  <Scheme />\r\n";

            Assert.Equal("<Scheme />", scheme.Template.XML);
        }

        [Fact]
        public void PathRule_RefusesAngleBracketsInANewPath()
        {
            var rule = new CheckPathValidity();

            Assert.True(rule.DoValidate(@"Exports\Matrices", CultureInfo.InvariantCulture).IsValid);
            Assert.False(rule.DoValidate(@"Exports\<Matrices>", CultureInfo.InvariantCulture).IsValid);
        }

        // Active fields go by their sort order, ahead of inactive ones, whatever the names.
        [Fact]
        public void UserDefinedFields_ActiveFieldsSortAheadOfInactiveOnes()
        {
            DisplayUserDefinedField first = Field("Zone", true, 1);
            DisplayUserDefinedField second = Field("Area", true, 2);
            DisplayUserDefinedField inactive = Field("Mill", false, 0);
            var fields = new List<DisplayUserDefinedField> { first, inactive, second };

            fields.Sort(new DisplayUDFSorter());

            Assert.Equal(new[] { first, second, inactive }, fields);
        }

        private static DisplayUserDefinedField Field(string name, bool isActive, int sort)
        {
            var udf = new UserDefinedField { FieldName = name };
            return new DisplayUserDefinedField(udf, new ConfigureUserDefinedField(udf, Guid.Empty) { IsActiveForFacility = isActive, FieldSort = sort });
        }

        // A start value with a symbol in a numeric numbering system is refused, not thrown on.
        [Fact]
        public void NumberingStartFrom_RefusesASymbolInANumericSequence()
        {
            var numbering = new NumberingSystem { NumeringSystemSequenceType = NumberingSystemSequenceType.Numeric, SequenceLength = 5 };
            var window = (NumberingSystemWindowViewModel)FormatterServices.GetUninitializedObject(typeof(NumberingSystemWindowViewModel));
            typeof(NumberingSystemWindowViewModel).GetField("<NumberingSystem>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, numbering);
            var rule = new NumberingSystemStartFromRule { Context = new DataSourceContext(window) };

            Assert.True(rule.DoValidate("120", CultureInfo.InvariantCulture).IsValid);
            Assert.False(rule.DoValidate("12#", CultureInfo.InvariantCulture).IsValid);
        }

        // A stored contact without an alias (its column read as null) does not stop the duplicate check.
        [Fact]
        public void ContactAlias_DuplicateFoundBesideAContactWithoutAlias()
        {
            var profile = new CompanyProfile(Guid.NewGuid());
            var contacts = (ICollection<Contact>)((ICompanyProfileCollection)profile).GetContacts();
            contacts.Add(new Contact(Guid.NewGuid()) { Alias = null });
            contacts.Add(new Contact(Guid.NewGuid()) { Alias = "JDOE" });
            contacts.Add(new Contact(Guid.NewGuid()) { Alias = "JDOE" });
            var contactView = (ContactViewModel)FormatterServices.GetUninitializedObject(typeof(ContactViewModel));
            contactView.CompanyProfile = profile;
            var rule = new ContactAliasUniqueValidationRule { Context = new DataSourceContext(contactView) };

            Assert.False(rule.DoValidate("JDOE", CultureInfo.InvariantCulture).IsValid);
        }

        private sealed class DataSourceContext : IValidatorContext
        {
            public DataSourceContext(object dataSource) => DataSource = dataSource;

            public object DataSource { get; }

            public Collection<RuleBase> Errors { get; } = new Collection<RuleBase>();

            public ValidationType CurrentValidationType => default(ValidationType);

            public List<T> Lookup<T>(string path) where T : RuleBase => new List<T>();

            public List<RuleBase> Lookup(string path) => new List<RuleBase>();

            public void Revalidate(string path, bool isForced)
            {
            }

            public void UpdateErrors(RuleBase rule, ValidationResult result)
            {
            }
        }
    }
}
