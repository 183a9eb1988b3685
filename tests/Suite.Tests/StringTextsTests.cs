using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Daldaren.Exceptions;
using Daldaren.Materials;
using Daldaren.ServiceManager;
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
    /// Issue 118: the texts of part 328's string table (Daldaren.StringID.resx) and of part 119's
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
