using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.ImageLibrary;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.Settings;
using LormeNix.Reporting.DataAccess;
using LormeNix.Reporting.ReportEngine.Constants;
using Xunit;

namespace Suite.Tests
{
    // Parts 093 (LormeNix.Reporting.BusinessEntities) and 052 (LormeNix.Reporting.BusinessLogic):
    // vendor-owned records, shared image thumbnails, delivery attachments and settings, and the
    // business controllers over the reporting DACs. No SQL Server here: a database job runs up to
    // DatabaseFactoryWrapper.CreateDatabase, which fails on a closed loopback port.
    public sealed class ReportingBusinessTests : IDisposable
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Reporting;Connect Timeout=3";

        // As the reporting initializer (part 129) joins the DACs and the controllers.
        static ReportingBusinessTests()
        {
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new ReportingDACFactory() });
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingBCFactory() });
        }

        // SecurityContext is one for the process: each test starts as a customer's user and
        // leaves the user flag it found.
        private readonly bool _wasLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

        public ReportingBusinessTests()
        {
            SecurityContext.InitialiseLormeNixOwnership(false);
        }

        public void Dispose()
        {
            SecurityContext.InitialiseLormeNixOwnership(_wasLormeNixUser);
        }

        private static ReportDefinition Report(string name, bool isUserDefined)
        {
            return new ReportDefinition { Name = name, IsUserDefined = isUserDefined };
        }

        // Vendor-owned records ------------------------------------------------------------------

        [Fact]
        public void AVendorRecordIsRefusedDeleteAndANewOneNeedsUpdateValidationOutsideImport()
        {
            var vendor = Report("Sales", false);

            var refusal = Assert.Single(SecurityContext.Instance.ValidateDelete(vendor, "Sales"));
            Assert.Equal("LormeNixOwnedEntity_CannotDeleteNamed_Generic", refusal.MessageOrMessageID);
            Assert.Equal("IsUserDefined", refusal.PropertyName);
            Assert.Equal(new[] { "Sales" }, refusal.Parameters);
            Assert.Same(vendor, refusal.ValidatedObject);
            Assert.Empty(SecurityContext.Instance.ValidateDelete(Report("Sales", true), "Sales"));

            var stored = Report("Sales", true);
            Assert.True(SecurityContext.Instance.RequiresUpdateValidation(stored, vendor));
            using (SecurityContext.Instance.EnterImportMode())
            {
                Assert.False(SecurityContext.Instance.RequiresUpdateValidation(stored, vendor));
            }
            Assert.True(SecurityContext.Instance.RequiresUpdateValidation(stored, vendor));
        }

        [Fact]
        public void TheRefusalNamesTheRecordsRoleOrItsTypeWithoutAName()
        {
            var blockTranslation = new ReportTranslation { IsUserDefined = false, ReportBlockId = Guid.NewGuid() };
            Assert.Equal("LormeNixOwnedEntity_CannotDeleteNamed_BlockTranslation", Assert.Single(SecurityContext.Instance.ValidateDelete(blockTranslation, "fr-FR")).MessageOrMessageID);
            Assert.Equal("LormeNixOwnedEntity_CannotDelete_ReportDefinition", Assert.Single(SecurityContext.Instance.ValidateDelete(Report("Sales", false), null)).MessageOrMessageID);
            var settings = new ReportingSettings(Guid.NewGuid(), false, ReportingSettingsOwnerType.LormeNix, Guid.NewGuid(), SettingsTargetType.SystemConfiguration, Guid.NewGuid());
            Assert.Equal("LormeNixOwnedEntity_CannotUpdate_ReportingSettings", SecurityContext.CreateUpdateBrokenRule(settings, null).MessageOrMessageID);
            Assert.Single(SecurityContext.Instance.ValidateDelete(settings, null));
        }

        [Fact]
        public void StrippingOwnershipIsValidatedEvenInImportAndTheVendorUserIsNotChecked()
        {
            var stored = Report("Sales", false);
            var stripped = Report("Sales", true);
            using (SecurityContext.Instance.EnterImportMode())
            {
                Assert.True(SecurityContext.Instance.RequiresUpdateValidation(stored, stripped));
                Assert.False(SecurityContext.Instance.RequiresUpdateValidation(stored, stored));
            }
            Assert.False(SecurityContext.Instance.RequiresUpdateValidation(stripped, stripped));

            using (SecurityContext.SuspendLormeNixOwnershipChecks())
            {
                Assert.Null(SecurityContext.SuspendLormeNixOwnershipChecks());
                Assert.True(SecurityContext.Instance.IsLormeNixUser);
                Assert.Empty(SecurityContext.Instance.ValidateDelete(stored, "Sales"));
                Assert.False(SecurityContext.Instance.RequiresUpdateValidation(stripped, stored));
            }
            Assert.False(SecurityContext.Instance.IsLormeNixUser);
            Assert.Single(SecurityContext.Instance.ValidateDelete(stored, "Sales"));
        }

        [Fact]
        public void SuspendingOwnershipChecksInsideAnImportLeavesTheImportOpen()
        {
            var stored = Report("Sales", true);
            var vendor = Report("Sales", false);
            using (SecurityContext.Instance.EnterImportMode())
            {
                using (SecurityContext.SuspendLormeNixOwnershipChecks()) { }
                Assert.True(SecurityContext.Instance.IsImporting);
                Assert.False(SecurityContext.Instance.RequiresUpdateValidation(stored, vendor));
            }
            Assert.False(SecurityContext.Instance.IsImporting);
        }

        [Fact]
        public void OnlyTheRecordsOwnFieldsCountAsChangesVisibilityAside()
        {
            var stored = Report("Sales", false);
            var hidden = (ReportDefinition)stored.Clone();
            hidden.IsActive = false;
            Assert.True(SecurityContext.AreFieldsEqual(stored, hidden, SecurityContext.VisibilityFields));
            Assert.False(SecurityContext.AreFieldsEqual(stored, hidden, null));

            var renamed = (ReportDefinition)stored.Clone();
            renamed.Name = "Sales by region";
            Assert.False(SecurityContext.AreFieldsEqual(stored, renamed, SecurityContext.VisibilityFields));
        }

        // Thumbnails -----------------------------------------------------------------------------

        private static byte[] Picture(int width, int height, ImageFormat format)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, format);
                return stream.ToArray();
            }
        }

        private static Image Load(byte[] bytes)
        {
            return Image.FromStream(new MemoryStream(bytes));
        }

        [Fact]
        public void AThumbnailFitsTheMaximumSizeAndANonImageGivesNone()
        {
            using (Image thumbnail = Load(SharedImageHelper.GetThumbnailBytesFromImageBytes(Picture(400, 200, ImageFormat.Png))))
            {
                Assert.Equal(new Size((int)SharedImage.MaxThumbnailWidth, (int)SharedImage.MaxThumbnailHeight / 2), thumbnail.Size);
                Assert.Equal(ImageFormat.Png.Guid, thumbnail.RawFormat.Guid);
            }
            Assert.Null(SharedImageHelper.GetThumbnailBytesFromImageBytes(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
        }

        [Fact]
        public void ASmallImageKeepsItsSizeAndAJpegStaysAJpeg()
        {
            using (Image thumbnail = Load(SharedImageHelper.GetThumbnailBytesFromImageBytes(Picture(30, 50, ImageFormat.Jpeg))))
            {
                Assert.Equal(new Size(30, 50), thumbnail.Size);
                Assert.Equal(ImageFormat.Jpeg.Guid, thumbnail.RawFormat.Guid);
            }
        }

        // Attachments -----------------------------------------------------------------------------

        private static AdditionalAttachment Attachment(string path, MissingAttachmentAction action, bool prompt)
        {
            return new AdditionalAttachment { Path = path, MissingAttachmentAction = action, PromptForAttachments = prompt };
        }

        [Fact]
        public void AttachmentsGoThroughXmlAndCompareWhateverTheirOrder()
        {
            var first = Attachment(@"C:\Reports\terms.pdf", MissingAttachmentAction.Continue, false);
            var second = Attachment(@"C:\Reports\plan.dwg", MissingAttachmentAction.Fail, true);

            string xml = DeliveryDefinition.AdditionalAttachmentsToXml(new[] { first, second });
            var read = DeliveryDefinition.AdditionalAttachmentsFromXml(xml);
            Assert.Equal(new[] { first, second }, read);
            Assert.Equal(MissingAttachmentAction.Fail, read[1].MissingAttachmentAction);
            Assert.True(read[1].PromptForAttachments);

            Assert.Equal(0, DeliveryDefinition.CompareAttachmentLists(xml, DeliveryDefinition.AdditionalAttachmentsToXml(new[] { second, first })));
            Assert.Empty(DeliveryDefinition.AdditionalAttachmentsFromXml(xml.Replace("</Entry>", "<Colour>Red</Colour></Entry>")));
        }

        [Fact]
        public void NoAttachmentsIsNoXmlAndAShorterListSortsFirst()
        {
            var one = DeliveryDefinition.AdditionalAttachmentsToXml(new[] { Attachment("b.pdf", MissingAttachmentAction.Continue, false) });
            Assert.Null(DeliveryDefinition.AdditionalAttachmentsToXml(new AdditionalAttachment[0]));
            Assert.Equal(0, DeliveryDefinition.CompareAttachmentLists(null, "<AdditionalAttachments />"));
            Assert.Equal(-1, DeliveryDefinition.CompareAttachmentLists("not xml", one));
            Assert.Equal(1, DeliveryDefinition.CompareAttachmentLists(one, null));
        }

        // A staged printed PDF is still one when the delivery service reads its details back.
        [Fact]
        public void AStagedFileKeepsItsPrintedPdfFlagThroughXml()
        {
            var details = new StagedFileDetails(@"C:\Staging\1.pdf", @"C:\Out\plan.pdf", true, new DeliveryDefinition { TargetType = TargetType.File });
            var xml = new System.Text.StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                StagedFileDetails.WriteToXml(writer, details);
            }
            var doc = new XmlDocument();
            doc.LoadXml(xml.ToString());

            Assert.True(StagedFileDetails.ReadFromXml(doc.DocumentElement).IsPrintedPdfStream);
        }

        // The seat ID comes back from a delivery job's XML; a seat element holding another object is refused.
        [Fact]
        public void AClientEnvironmentReadsBackItsSeatIdAndNoOtherObject()
        {
            var xml = new System.Text.StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                ClientEnvironment.WriteToXml(writer, new ClientEnvironment(Guid.NewGuid(), "seat 7", false));
            }
            var doc = new XmlDocument();
            doc.LoadXml(xml.ToString());
            Assert.Equal("seat 7", new ClientEnvironment(doc.DocumentElement).SeatId);

            doc.DocumentElement["Me"].InnerText = Convert.ToBase64String(LormeNix.Foundation.Utilities.Serialization.SerializationHelper.ToBytes(new System.Collections.ArrayList { "seat 7" }));
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => new ClientEnvironment(doc.DocumentElement));
        }

        // Parameter values ------------------------------------------------------------------------

        [Fact]
        public void NegativeAndLargeNumbersReadBackAsTheyAreWritten()
        {
            string money = ParameterValue.ConvertValueToString(-1.5m, TypeCode.Decimal, CultureInfo.InvariantCulture);
            string length = ParameterValue.ConvertValueToString(-2.5e20, TypeCode.Double, CultureInfo.InvariantCulture);

            Assert.Equal(-1.5m, ParameterValue.ConvertStringToValueType(money, TypeCode.Decimal, true));
            Assert.Equal(-2.5e20, ParameterValue.ConvertStringToValueType(length, TypeCode.Double, true));
        }

        // Delivery rules -----------------------------------------------------------------------------

        [Fact]
        public void EmailAddressesAreCheckedUnlessTheyAreFilledInAtRunTime()
        {
            var email = new DeliveryDefinition { TargetType = TargetType.EmailBody, EmailTo = "planning@example.com, %Recipient%" };
            Assert.DoesNotContain(DeliveryDefinitionBC.ValidateEmailTarget(email, email, null), rule => rule.PropertyName == "EmailTo");

            email.EmailTo = "planning at example";
            Assert.Equal("DeliveryDefinition_EmailTo_InvalidFormat", DeliveryDefinitionBC.ValidateEmailTarget(email, email, null).First(rule => rule.PropertyName == "EmailTo").MessageOrMessageID);
        }

        // Settings ------------------------------------------------------------------------------

        [Fact]
        public void ASettingsSectionIsAddedReplacedReadAndRemovedByName()
        {
            var settings = new ReportingSettings();
            ReportingSettingsBC.AddOrReplaceSection(settings, "<Units Value=\"Metric\" />");
            ReportingSettingsBC.AddOrReplaceSection(settings, "<Language><Code>fr</Code></Language>");
            ReportingSettingsBC.AddOrReplaceSection(settings, "<Units Value=\"Imperial\" />");
            Assert.Equal("<Units Value=\"Imperial\" />", ReportingSettingsBC.GetSectionXml(settings, "Units"));
            Assert.Equal("<Language><Code>fr</Code></Language>", ReportingSettingsBC.GetSectionXml(settings, "Language"));

            ReportingSettingsBC.AddOrReplaceSection(settings, "<Units />");
            Assert.Null(ReportingSettingsBC.GetSectionXml(settings, "Units"));
            ReportingSettingsBC.AddOrReplaceSection(settings, "<Language />");
            Assert.Null(settings.SettingsXml);
        }

        [Fact]
        public void ASectionIsFoundBehindAnXmlDeclaration()
        {
            var settings = new ReportingSettings { SettingsXml = "<?xml version=\"1.0\" encoding=\"utf-16\"?><ReportingSettings><Units Value=\"Metric\" /></ReportingSettings>" };
            Assert.Equal("<Units Value=\"Metric\" />", ReportingSettingsBC.GetSectionXml(settings, "Units"));
        }

        [Fact]
        public void ReportSettingsAreFoundByNameAndSubreportAndWrittenBack()
        {
            const string xml = "<ReportSettings><ReportSetting Name=\"Title\" Value=\"Daily_x0020_sales\" /><ReportSetting SubRep=\"Totals\" Name=\"Title\" Value=\"Sum\" /></ReportSettings>";
            var settings = new ReportSettings(xml);

            Assert.Equal(2, settings.Settings.Count);
            Assert.Null(settings["Title", null].AssociatedSubreport);
            Assert.Equal("Totals", settings["Title", "Totals"].AssociatedSubreport);
            Assert.Null(settings["Title", "Footer"]);
            Assert.Equal(xml, new ReportSettings(settings.ToXml()).ToXml().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty));

            var copy = (ReportSettings)settings.Clone();
            copy.GetEditableSettings().Clear();
            Assert.Equal(2, settings.Settings.Count);
        }

        // Saving a block ------------------------------------------------------------------------------

        [Fact]
        public void SavingABlockRunsToTheServerAtItsNameCheck()
        {
            var controller = (ReportBlockBC)BCMapper.Instance.GetBC(DataContextBuilder.Create(Unreachable), nameof(ReportBlock));
            var block = new ReportBlock { Name = "Title block" };

            var error = Assert.Throws<DatabaseNotFoundException>(() => controller.ValidateForDatabaseInsert(block));
            Assert.IsAssignableFrom<SqlException>(error.InnerException);
        }
    }
}
