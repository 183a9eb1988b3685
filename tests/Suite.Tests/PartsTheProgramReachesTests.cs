using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Daldaren;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.DataTransferLib;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Integration.Utilities;
using LormeNix.Persistence.Utilities;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProductionIntegration.JobConversionAPI;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.Settings;
using LormeNix.Truss;
using LormeNix.TrussBase;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Parts that the program reaches only through its finders: the ETP exporter (205) in the
    /// service manager's add-ins, the facility settings provider (292) in the data transfer's
    /// plug-ins, the truss reader plug-in (LormeNix.ReaderWriters.Utilities.dll) of the job
    /// conversion (287) and TrussAPI, and the persistence API's object files (the job file engine,
    /// 296). Trusses are made and read as the viewer does (TrussReaderWriterTests).
    /// </summary>
    public class PartsTheProgramReachesTests
    {
        enum SaveLocation
        {
            TLPersistList
        }

        static T AsViewer<T>(Func<T> job)
        {
            ApplicationSettings.IsViewerApplication = true;
            try
            {
                return job();
            }
            finally
            {
                ApplicationSettings.IsViewerApplication = false;
            }
        }

        static ITrussList Trusses(params string[] names) => AsViewer(() =>
        {
            var trusses = new MDSMTrussList();
            foreach (string name in names)
                trusses.Add(TrussReaderWriterTests.NewTruss(name));
            return (ITrussList)trusses;
        });

        static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);

        [Fact]
        public void TheExportListOffersTheEtpExporterWhichWritesThePlanView()
        {
            // As FileCommandHandler.SaveAs lists the exporters of the program's services.
            IFileExporter etp = Assert.Single(ServicesFactory.InteropServices.FileExporters, exporter => exporter.GetType().Name == "ETPExporter");
            var drawing = new PrimitiveBuffer { new Line(new Mask(1), new PointF(1, 2), new PointF(3, 4)) };
            string file = TempFile(".etp");
            try
            {
                Assert.True(etp.ExportFile(file, StructureFileExportersTests.Portal(drawing, ViewType.TopNorth)));

                byte[] data = File.ReadAllBytes(file);
                Assert.Equal(new[] { 1100, 5, 850, 1100 }, Enumerable.Range(0, 4).Select(i => StructureFileExportersTests.Int(data, i)));
                Assert.Equal(1810, StructureFileExportersTests.Int(data, data.Length / 4 - 3));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheDataTransferOffersTheFacilitySettingsProviderWhoseImportGoesOnToTheServer()
        {
            IOrgDataTransferProvider provider = Assert.Single(DataTransferProviders.Instance.OrgProviders,
                p => p.ProviderId == DataTransferProviderHelper.FacilitySettingsDataTransferProvider_ID);
            Guid settingId = Guid.NewGuid();
            var context = new FacilitySettingsTransferTests.Context();
            provider.Context = context;
            provider.Org = new LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization(Guid.NewGuid(), "Facility") { IsFacility = true };

            provider.ImportData(FacilitySettingsTransferTests.Exported(settingId), null,
                new[] { new FacilitySettingsTransferTests.Selected { Item = settingId.ToString() } }, ImportMode.Overwrite);

            Assert.NotEqual(0, context.Reads);
        }

        [Fact]
        public void AJobConversionOfAJobHoldingARoofTrussItemReadsItsTreAndKeepsTheItem()
        {
            string tre = TempFile(".tre");
            try
            {
                TrussAPI.Instance.CreateTrussReaderWriter().Write(Trusses("T01"), tre);
                // The production item as the conversion is given it: its .tre file and its pieces.
                var item = new ItemData { Id = 5, Name = "T01", ItemType = ItemType.RoofTruss, FilePath = tre, Quantity = 2, Pieces = new PieceData[0] };
                var groups = new[] { new GroupData { Id = 11, Reference = "G1", Packs = new[] { new PackData { Items = new[] { item } } } } };

                GroupDTO group = Assert.Single(AsViewer(() => new JobConversionTests.JobConversionWithoutModelApp()
                    .EnhanceProductionMetaDataWithModelInfo(groups, Path.ChangeExtension(tre, ".mmdl"), SenderApplication.ManagementApp).ToList()));

                var truss = Assert.IsType<RoofTrussDTO>(Assert.Single(group.Items));
                Assert.Equal("T01", truss.Label);
                Assert.Equal(5, truss.ManagementItemId);
                Assert.Equal(new[] { "T1", "T2", "B1", "W1" }, truss.Members.Take(4).Select(m => m.Label));
            }
            finally
            {
                File.Delete(tre);
            }
        }

        [Fact]
        public void TrussesWrittenThroughTheTrussApiAndThePersistenceApiReadBackTheSameInTheEngine()
        {
            ITrussList trusses = Trusses("T01", "G02");
            ITrussReaderWriter readerWriter = TrussAPI.Instance.CreateTrussReaderWriter();
            using (var stream = new MemoryStream())
            {
                var writer = new StreamWriter(stream);
                readerWriter.Write(trusses, writer);
                writer.Flush();
                stream.Position = 0;
                ITrussList read = AsViewer(() => readerWriter.Read(new StreamReader(stream)));

                Assert.Equal(trusses.Select(t => t.ID), read.Select(t => t.ID));
                Assert.Equal(new[] { "T01", "G02" }, read.Select(t => t.Name));

                // A job file's truss entry written so (part 296 without the engine) reads in the engine's reader-writer.
                stream.Position = 0;
                Assert.Equal(trusses.Select(t => t.ID), AsViewer(() => new LormeNix.TrussDesignEngine.TrussSerialization.TrussReaderWriter().Read(stream, null)).Select(t => t.ID));
            }

            // The truss library's export file (part 032), opened by the job file engine, and back.
            IModelReaderWriter engine = ModelPersistenceStructureTests.CreateReaderWriter();
            var api = new ModelPersistenceAPI();
            string file = TempFile(".tlx");
            try
            {
                IList<TLPersist> saved = trusses.Select(t => new TLPersist(t)).ToList();
                Assert.True(api.WriteObjectToFile(saved, SaveLocation.TLPersistList, file));
                IList<TLPersist> opened = AsViewer(() => engine.ReadObjectFromFile<IList<TLPersist>>(file, SaveLocation.TLPersistList));
                Assert.Equal(saved.Select(p => p.Truss.ID), opened.Select(p => p.Truss.ID));

                Assert.True(engine.WriteObjectToFile(opened.Take(1).ToList(), SaveLocation.TLPersistList, file));
                Assert.Equal("T01", Assert.Single(AsViewer(() => api.ReadObjectFromFile<IList<TLPersist>>(file, SaveLocation.TLPersistList))).Truss.Name);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
