using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.DataAccess;
using Xunit;

namespace Suite.Tests
{
    // Part 129 (LormeNix.Reporting.BusinessManagers): the printer media adjustments kept as XML,
    // the report archive, and the rules the settings managers merge and order settings by.
    public sealed class ReportingManagersTests
    {
        // Printer media -------------------------------------------------------------------------

        [Fact]
        public void PrinterMediaModesGoThroughXmlAndAnUnknownModeIsLeftOut()
        {
            var overrides = new Dictionary<string, MediaSizeAdjustmentMode> { { "HP", MediaSizeAdjustmentMode.Rotate } };

            string xml = MediaSizeAdjustment.SaveToXml(overrides);

            Assert.Equal(overrides, MediaSizeAdjustment.LoadFromXml(xml));
            var read = MediaSizeAdjustment.LoadFromXml(
                "<PrinterMediaSizeAdjustmentModes><Printer Name='HP' MediaSizeAdjustmentMode='asdefined'/>" +
                "<Printer Name='Old' MediaSizeAdjustmentMode='Sideways'/><Printer Name='Bare'/></PrinterMediaSizeAdjustmentModes>");
            Assert.Equal(new Dictionary<string, MediaSizeAdjustmentMode> { { "HP", MediaSizeAdjustmentMode.AsDefined } }, read);
        }

        [Fact]
        public void PrinterMediaXmlUnderAnotherRootIsEmptyAndAPrinterTwiceIsRefused()
        {
            Assert.Empty(MediaSizeAdjustment.LoadFromXml("<Modes><Printer Name='HP' MediaSizeAdjustmentMode='Rotate'/></Modes>"));
            Assert.Throws<ArgumentException>(() => MediaSizeAdjustment.LoadFromXml(
                "<PrinterMediaSizeAdjustmentModes><Printer Name='HP' MediaSizeAdjustmentMode='Rotate'/>" +
                "<Printer Name='HP' MediaSizeAdjustmentMode='Automatic'/></PrinterMediaSizeAdjustmentModes>"));
        }

        // Archive -------------------------------------------------------------------------------

        [Fact]
        public void AnArchiveWithoutReportsBlocksSchemesOrTranslationsIsNotWritten()
        {
            string path = Path.Combine(Path.GetTempPath(), "lnxarchive-" + Guid.NewGuid().ToString("N") + ".pkg");

            Assert.False(ArchiveSerializer.Serialize(path, new ArchiveContext(), new ExportControlOptions()));
            Assert.False(File.Exists(path));
        }

        // A program of its own: it joins the reporting factories as the reporting initializer does
        // and has the report loaded (in the entity cache), as the export screen has it; the import
        // then finds it loaded and makes a copy of it from the archive.
        public sealed class ArchiveProgram : MarshalByRefObject
        {
            public string[] RoundTrip(string path)
            {
                DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new ReportingDACFactory() });
                BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingBCFactory() });
                ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingManagerBCFactory() });
                // The infrastructure's start-up keeps the entity caches in the id mapper.
                EntityCache.IdMapperInstance = IdMapper.Instance;
                var report = new ReportDefinition { Name = "Sales", Description = "Monthly sales", Template = "<Report />" };
                EntityCacheFactory.Instance.GetCache<ReportDefinition>().Update(report);
                // AddReport first looks the report's translations up in the database; without one,
                // the report is listed as it then lists it: a root dependant of the archive.
                var context = new ArchiveContext { ReportDefinitions = new[] { report } };
                context.AddDependancy(null, report);

                bool written = ArchiveSerializer.Serialize(path, context, new ExportControlOptions());
                ArchiveContext read = ArchiveSerializer.Deserialize(path);

                ReportDefinition back = read.ReportDefinitions.Single();
                return new[] { written.ToString(), (back == report).ToString(), back.Id.ToString(), back.Name, back.Description, back.Template, report.Id.ToString() };
            }
        }

        [Fact]
        public void AReportDefinitionGoesThroughAnArchiveAndComesBackAsACopyOfTheLoadedOne()
        {
            string path = Path.Combine(Path.GetTempPath(), "lnxarchive-" + Guid.NewGuid().ToString("N") + ".pkg");
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain("archive", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (ArchiveProgram)domain.CreateInstanceAndUnwrap(typeof(ArchiveProgram).Assembly.FullName, typeof(ArchiveProgram).FullName);
                string[] result = program.RoundTrip(path);

                Assert.Equal(new[] { "True", "False", result[6], "Sales", "Monthly sales", "<Report />" }, result.Take(6));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // Settings rules ------------------------------------------------------------------------

        private static CriSettings Cri(params string[] settings)
        {
            return new CriSettings("<CriSettings>" + string.Concat(settings) + "</CriSettings>");
        }

        [Fact]
        public void CriSettingsTakeTheMissingItemsAndValuesOfTheLessSpecificLevel()
        {
            var user = Cri("<CriSetting Name='Frame' Type='Image'><CriSettingValue Group='G' Name='Scale'>2</CriSettingValue></CriSetting>");
            var vendor = Cri(
                "<CriSetting Name='Frame' Type='Image'><CriSettingValue Group='G' Name='Scale'>1</CriSettingValue>" +
                "<CriSettingValue Group='G' Name='Colour'>Red</CriSettingValue></CriSetting>",
                "<CriSetting Name='Table' Type='Grid'><CriSettingValue Group='G' Name='Rows'>5</CriSettingValue></CriSetting>");

            ReportingSettingsManagerBC.InheritCriSettings(user, vendor, false);

            var frame = user.Settings.Single(setting => setting.CriName == "Frame");
            Assert.Equal(new[] { "Scale=2", "Colour=Red" }, frame.SettingValues.Select(value => value.Name + "=" + value.Value));
            Assert.Same(vendor.Settings.Single(setting => setting.CriName == "Table"), user.Settings.Single(setting => setting.CriName == "Table"));
        }

        [Fact]
        public void AMergeableValueCollectsTheLessSpecificValuesOfItsName()
        {
            var user = Cri("<CriSetting Name='Frame' Type='Image'><CriSettingValue Group='G' Name='Layers' IsMergeable='True'>Top</CriSettingValue></CriSetting>");
            var vendor = Cri("<CriSetting Name='Other' Type='Image'><CriSettingValue Group='G' Name='Layers' IsMergeable='True'>Base</CriSettingValue></CriSetting>");

            ReportingSettingsManagerBC.InheritCriSettings(user, vendor, true);

            var layers = user.Settings.Single(setting => setting.CriName == "Frame").SettingValues.Single();
            Assert.Equal("Top", layers.Value);
            Assert.Equal(new[] { "Base" }, layers.MergeableValues);
            Assert.NotSame(vendor.Settings.Single(), user.Settings.Single(setting => setting.CriName == "Other"));
        }

        [Fact]
        public void OwnerTypesRangeFromTheVendorToTheMostSpecificAsked()
        {
            Assert.Equal(new[] { ReportingSettingsOwnerType.LormeNix, ReportingSettingsOwnerType.OperatingCompany, ReportingSettingsOwnerType.Facility, ReportingSettingsOwnerType.User },
                ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.User, false, true));
            Assert.Equal(new[] { ReportingSettingsOwnerType.OperatingCompany },
                ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.OperatingCompany, false, false));
            Assert.Empty(ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.LormeNix, false, false));
        }

        // Delivery command lines ----------------------------------------------------------------

        [Fact]
        public void ACommandLineTakesTheDeliveredFilesPathFolderAndName()
        {
            string file = Path.Combine(Path.GetTempPath(), "out", "report.pdf");

            Assert.Equal("print \"" + file + "\" in " + Path.GetDirectoryName(file) + " as report.pdf",
                OutputCommandLineHelper.RetrieveCommandLine("print \"%FilePath%\" in %Path% as %FileName%", file, "default"));
            Assert.Equal("default", OutputCommandLineHelper.RetrieveCommandLine(string.Empty, file, "default"));
            Assert.Equal("\"a b\"", OutputCommandLineHelper.QuoteFileSpecification(" \"a b "));
        }

        // Transfer ------------------------------------------------------------------------------

        [Fact]
        public void ATransferRenamesTheMappedStyleInEveryItemAndLeavesOtherPropertiesAlone()
        {
            const string item = "<Textbox><CustomProperties><CustomProperty><Name>LormeNixStyle</Name><Value>Heading</Value></CustomProperty>" +
                "<CustomProperty><Name>Caption</Name><Value>Heading</Value></CustomProperty></CustomProperties></Textbox>";
            var mapping = new DataTransferEntityMapping();
            mapping.AddRelation(new StyleInstance("Heading", 0, true, ""), new StyleInstance("Title", 0, true, ""), TransferProviderType.System);

            string template = ReportDefinitionManagerBC.UpdateTemplateReferences(null, "<Report>" + item + item + "</Report>", mapping, true);

            Assert.Equal("<Report>" + (item + item).Replace("LormeNixStyle</Name><Value>Heading", "LormeNixStyle</Name><Value>Title") + "</Report>", template);
        }

        [Fact]
        public void TransferredImageFoldersAreSavedParentFirst()
        {
            var parent = new SharedImageCategory(Guid.NewGuid(), "Parent", "", Guid.Empty, null, new SqlBinary(new byte[8]), true, true);
            var child = new SharedImageCategory(Guid.NewGuid(), "Child", "", parent.Id, null, new SqlBinary(new byte[8]), true, true);
            var logos = new SharedImageCategory(Guid.NewGuid(), "Logos", "", Guid.NewGuid(), null, new SqlBinary(new byte[8]), true, true);
            var stamps = new SharedImageCategory(Guid.NewGuid(), "Stamps", "", Guid.NewGuid(), null, new SqlBinary(new byte[8]), true, true);
            var changes = new[] { child, logos, stamps, parent }.Select(category => new TransferItemChange(null, category)).ToList();
            var manager = (SharedImageCategoryManagerBC)FormatterServices.GetUninitializedObject(typeof(SharedImageCategoryManagerBC));

            manager.SortDataTransferChanges(changes);

            var order = changes.Select(change => change.NewEntity).ToList();
            Assert.True(order.IndexOf(parent) < order.IndexOf(child));
        }

        // Test configuration --------------------------------------------------------------------

        [Fact]
        public void AFieldOverrideGivenTwiceIsReportedAsAnError()
        {
            var descriptor = new TestConfigurationDescriptor("Run", null, Path.GetTempPath(), false, false) { CommandString = "Sales" };
            descriptor.AddFieldOverride("Quantity", "1", "Orders");
            descriptor.AddFieldOverride("Quantity", "2", "Orders");

            Assert.Null(TestManager.TestConfiguration.CreateFromDescriptor(descriptor, out string errors));
            Assert.Contains("Quantity", errors);
        }
    }
}
