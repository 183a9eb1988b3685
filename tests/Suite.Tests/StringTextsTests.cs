using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Daldaren.Exceptions;
using Daldaren.Materials;
using Daldaren.ServiceManager;
using Daldaren.UI.LocalCommandHandlers;
using LormeNix.DisplayProperties.LormeNixRecoverableException;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.ManagementOutputDataProvider;
using LormeNix.Plugin.IFCExporter;
using LormeNix.Structure.FileExporters;
using Xunit;
using LS = Daldaren.LocalizedStrings.Strings;

namespace Suite.Tests
{
    /// <summary>
    /// The texts of part 328's string table (Daldaren.StringID.resx) and of part 119's
    /// Resources.resx that the code reads.
    /// </summary>
    public class StringTextsTests
    {
        // The consider list parses its makers' ids from the string table when first used.
        [Fact]
        public void APostsGenericMaterialSelectionIsMadeWithItsName()
        {
            var selection = DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.Post, "Cap plate 6x6", 5.5f, 5.5f, 0f, 1);

            var material = selection.SelectedInstanceMaterial;

            Assert.Equal("Cap plate 6x6", material.ProductName);
            Assert.Equal(5.5f, material.ActualWidth);
        }

        [Fact]
        public void TheReloadOfferForAJobInAnInvalidStateNamesTheJob()
        {
            var handler = (ExceptionRecoveryHandler)Activator.CreateInstance(typeof(ExceptionRecoveryHandler),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { null }, null);

            // A job open in a portal and read from its file (a job no portal holds is not reloaded).
            var job = new Job { Name = "Barn 12", FullPath = typeof(Job).Assembly.Location };
            job.JobPortals.Add(new JobPortal("UI"));
            var offer = handler.GetRecoveryResult(new InvalidObjectStateException(new InvalidOperationException(), job), false);

            Assert.Equal("Reload job \"Barn 12\"", offer.IRSendButtonText);
        }

        [Fact]
        public void TheReportsProjectSiteSymbolAndPostalCityFieldShowNamesInWords()
        {
            var symbol = new ProjectSiteAddressLine1Symbol();
            var names = new List<string>();
            var displayNames = new List<string>();
            typeof(DataProviderManagerBC).GetMethod("AddEmailPhoneAndPostalFields", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(DataProviderManagerBC.Instance, new object[] { names, new List<Type>(), new List<string>(), displayNames });

            Assert.Equal("Project Site Address Line 1", symbol.Description);
            Assert.Equal("Project", symbol.GroupHeader);
            Assert.Equal("Postal City", displayNames[names.IndexOf("PostalCity")]);
        }

        [Fact]
        public void TheEtpFilterIsAFileFilterAndTheIfcExtensionIsIfc()
        {
            var etp = new ETPExporter();
            // The save dialog's filter, as the main program's save command builds it for an exporter.
            string filter = string.Format("{0} (*.{1})|*.{1}", etp.FileTypeDescription, etp.SupportedFileExtension);
            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = filter;
            }

            Assert.Equal("ETP File (*.etp)|*.etp", filter);
            Assert.Equal("ifc", new IFCExporter().SupportedFileExtension);
        }

        // Texts that were made from their ids' names.
        [Fact]
        public void APostCategoryAndAnErrorTitleReadAsWords()
        {
            Assert.Equal("Post", MatCatHelper.FullName(MaterialApplicationCategory.Post));
            Assert.Equal("Error", LS.Text(LS.ID.ERR_TITLE));
        }

        [Fact]
        public void TheFileCommandsFriendlyNameIsFile()
        {
            Assert.Equal("File", new FileCommandHandler(null).GetFriendlyName());
        }

        [Fact]
        public void TheIfcExportersFileTypeIsAnIfcFile()
        {
            Assert.Equal("IFC File", new IFCExporter().FileTypeDescription);
        }

        [Fact]
        public void TheIfcCopyrightWarningShowsItsNoticeAsRichText()
        {
            using (var warning = (Form)Activator.CreateInstance(typeof(IFCExporter).Assembly.GetType("LormeNix.Plugin.IFCExporter.CopyrightWarning"), true))
            {
                // RichTextBox.Rtf takes RTF markup only (Mono's box also shows plain text, so the text handed to it is read too).
                string notice = (string)warning.GetType().GetProperty("WarningText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(warning);

                Assert.StartsWith(@"{\rtf1", notice);
                Assert.StartsWith("Copyright notice:", warning.Controls.OfType<RichTextBox>().Single().Text);
            }
        }

        // The numbers that first-commit code casts to Strings.ID: no named id takes one, and each has its own text.
        static readonly int[] CastNumbers = { 497, 498, 503, 504, 505, 506, 507, 508, 509, 510, 511, 512, 513, 514, 515, 516, 517, 518, 519, 520,
            521, 522, 523, 524, 528, 530, 531, 532, 533, 534, 535, 536, 537, 622, 639, 640, 655, 656, 657, 658, 659, 660, 661, 662, 663, 664, 665,
            668, 669, 670, 671, 672, 673, 674, 675, 676, 677, 679, 681, 682, 709, 710, 813, 1350, 1405, 1406, 1453, 1914, 2308, 2309, 2341, 2539,
            2540, 2616, 2617, 2651, 2652, 2662, 4558, 5427, 5485, 8830, 8831, 8889, 8890, 10225, 10235, 10236, 10237, 11235, 11236, 11237, 11238,
            11243, 11244, 11245, 11322, 11323, 11324, 12005, 12007, 12454, 12543, 12544, 12545, 12546, 12547, 12548, 12549, 12550, 12551, 12552,
            12553, 12554, 12555, 13094, 13945, 13946, 13947, 13948, 13949, 13950, 13951, 13952, 13953, 13954, 13955, 13964, 13965, 13966, 13967,
            13968, 14187, 14366, 14369, 14576, 14709, 14710, 14713, 14714, 15595, 15596, 15597, 15598, 17177, 17233, 17234, 17275, 17899, 17901,
            17903, 17905, 17907, 17909, 17911, 20923, 21822, 21823, 21824, 21825, 21826, 22509, 23207, 23208, 23209, 23210, 23211, 23212, 23213,
            23214, 23215, 23216, 23219, 23220, 24425, 25055, 25056, 25057, 25093, 25094, 25095, 25096 };

        [Fact]
        public void EveryNumberTheCodeCastsToAStringIdHasItsOwnText()
        {
            var table = new ResourceManager("Daldaren.StringID", typeof(LS).Assembly);

            Assert.Empty(CastNumbers.Where(n => Enum.IsDefined(typeof(LS.ID), n) || table.GetString(n.ToString()) == null));
        }

        [Fact]
        public void EveryStringIdAndEveryKeyOfTheReportDesignersHasAText()
        {
            // A resx holds one entry for names that differ only in case (Height and height).
            var table = new ResourceManager("Daldaren.StringID", typeof(LS).Assembly) { IgnoreCase = true };
            var missing = Enum.GetNames(typeof(LS.ID)).Where(id => table.GetString(id) == null).ToList();
            Type resources = typeof(ResourceHelper).Assembly.GetType("LormeNix.Management.Reporting.Entities.Properties.Resources");
            missing.AddRange(resources.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(p => p.PropertyType == typeof(string) && string.IsNullOrEmpty((string)p.GetValue(null)))
                .Select(p => "119:" + p.Name));

            Assert.Empty(missing);
        }
    }
}
