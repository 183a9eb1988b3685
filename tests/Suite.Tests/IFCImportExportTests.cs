using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Favorites;
using IFCAdapter.Import;
using IFCImportExport;
using IFCImportExport.Dialogs;
using IFCImportExport.Dialogs.Properties;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// IFC import and export (parts 062, 082): the import's file check and reading, its meshes,
    /// the manager's commands and the export dialog.
    /// </summary>
    public class IFCImportExportTests
    {
        static IJobPortalEx Portal() => EngineeringProcessTests.Fake<IJobPortalEx>.Of(new Dictionary<string, object> { ["Job"] = null });

        [Fact]
        public void ImportChecksTheFileNameAndStopsAtTheXbimStandInsOpen()
        {
            var importer = new LormeNix.Plugin.IFCImporter.IFCImporter();
            Assert.True(importer.CheckPreImportConditions("House.IFC"));
            Assert.False(importer.CheckPreImportConditions(".ifc"));
            Assert.False(importer.CheckPreImportConditions("a.txt"));

            Assert.False(importer.ImportFile("House.ifc", Portal(), null));
            Assert.Contains("House.ifc", importer.GetLastError());
        }

        [Fact]
        public void MeshFacesShareTheirVertices()
        {
            var a = new Vector3DStruct(0, 0, 0);
            var b = new Vector3DStruct(1, 0, 0);
            var c = new Vector3DStruct(0, 1, 0);
            var d = new Vector3DStruct(1, 1, 0);
            var mesh = IFCImportUtilities.ConvertGeometryToImport(new List<List<Vector3DStruct>>
            {
                new List<Vector3DStruct> { a, b, c },
                new List<Vector3DStruct> { c, b, d },
            });
            Assert.Equal(4, mesh.Vertices.Count);
            Assert.Equal(new[] { 2, 1, 3 }, mesh.Faces[1].Indices);
        }

        [Fact]
        public void UnlicensedImportAndExportAreNotAmongTheManagersCommands()
        {
            var manager = new IFCImportExportManager(Portal());
            manager.AddCommands();
            Assert.True(manager.IsMyCommand(0));
            Assert.False(manager.IsMyCommand(1));
            Assert.False(manager.IsMyCommand(2));
        }

        [Fact]
        public void ExportDialogOffersTheJobAsAnIfcFile()
        {
            var settings = new IFCExportDialogProperties { FilePath = "/tmp/jobs/House.job", TrussLOD = IFCLOD.IFCTruss_Full };
            var options = new AvailableIFCExportOptions();
            options.AddTrussLOD(IFCLOD.IFCTruss_Full);
            var schemes = new List<ComboBoxDisplayWrapper<VisibilityChecker>> { new ComboBoxDisplayWrapper<VisibilityChecker>("All") };
            var favorites = new List<ComboBoxDisplayWrapper<FavoriteProperties>> { new ComboBoxDisplayWrapper<FavoriteProperties>("None") };
            using (var dialog = new IFCExportDialog(new DisplayIFCExportDialogProperties(settings, options, schemes, favorites)))
            {
                dialog.Show();
                Assert.Equal("/tmp/jobs/House.ifc", dialog.SelectedFilePath);
                Assert.Equal(IFCLOD.FullLOD, dialog.SelectedTrussLOD);
                dialog.Close();
            }
        }
    }
}
