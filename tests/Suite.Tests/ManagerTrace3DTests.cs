using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.Entity;
using Daldaren.EntityManager;
using Daldaren.MxfImporter;
using Daldaren.MxfUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Importing.Plane;
using Daldaren.ServiceInterfaces.Importing.Wall;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Xunit;
using static Suite.Tests.EngineeringProcessTests;

namespace Suite.Tests
{
    /// <summary>
    /// The 3D trace manager (part 213): its MXF import command reads an MXF file (MxfImporter.dll)
    /// and puts a trace of each entity (EntityTrace3D.dll, made by Daldaren.TypeFactories) in the
    /// level, and the manager shows a trace's MXF data.
    /// </summary>
    public class ManagerTrace3DTests
    {
        internal static string WriteMxf(string version, params MxfEntityData[] entities)
        {
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mxf");
            var file = new MxfFile { Version = version };
            file.Entities.AddRange(entities);
            using (var stream = File.Create(fileName))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(MxfFile), new[] { typeof(WallImportArgs), typeof(PlaneImportArgs) }).Serialize(stream, file);
            }
            return fileName;
        }

        /// <summary>
        /// Runs the import command as the program does, answering its file dialog with the file,
        /// in a job of one level; gives the level.
        /// </summary>
        static BribeLio Import(string fileName, out ManagerTrace3D manager)
        {
            var level = new BribeLio();
            var levels = new EntityCollection { level };
            IJobPortalEx portal = Fake<IJobPortalEx>.Of(new Dictionary<string, object>
            {
                ["Job"] = Fake<IJob>.Of(new Dictionary<string, object> { ["Levels"] = levels, ["CurrentLevel"] = level }),
                ["AbortCommand"] = true,
            });
            manager = new ManagerTrace3D(portal);
            manager.AddCommands();
            Command import = manager.AllValidCommands[0].SubCommands[0];
            Assert.True(manager.RouteCommand(import, ViewType.All));

            CommandStep step = manager.GetNextCommandStep();
            Assert.Equal(CommandStep.MessageSettings.MessageForm.OpenFileMessage, step.UserMessage.Form);
            step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OKCancel;
            step.UserMessage.Message = fileName;
            Assert.True(manager.CommandStepUserResults(step));
            Assert.Equal(CommandStep.CommandStatus.Completed, manager.GetNextCommandStep().CommandCurrentStatus);
            return level;
        }

        [Fact]
        public void AnMxfFilesEntitiesBecomeTracesInTheLevelThatShowTheirData()
        {
            string fileName = WriteMxf("1.0",
                new MxfEntityData { Name = "W1", ObjectType = TraceObjectType.Wall, EntityInformation = new WallImportArgs { WallThickness = 5.5f, IsExterior = true } },
                new MxfEntityData { Name = "R1", ObjectType = TraceObjectType.Plane, EntityInformation = new PlaneImportArgs { Pitch = 6f } },
                new MxfEntityData { Name = "X" });
            try
            {
                BribeLio level = Import(fileName, out ManagerTrace3D manager);

                ITraceEntity3D[] traces = level.Entities.OfType<ITraceEntity3D>().ToArray();
                Assert.Equal(new[] { "W1", "R1" }, traces.Select(t => t.EntityName).ToArray());
                Assert.Equal(new[] { TraceObjectType.Wall, TraceObjectType.Plane }, traces.Select(t => t.ObjectType).ToArray());
                Assert.Same(level, traces[0].Parent);
                var shown = (DisplayTrace3DProperties)manager.GetDisplayProperties(traces[0]);
                Assert.Equal(5.5f, shown.DisplayWallThickness.InternalValue, 3);
                Assert.True(manager.IsMyEntity(traces[1]));
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void AFileOfALaterMxfVersionGivesNoTracesAndAFileThatIsNoMxfIsRefused()
        {
            string later = WriteMxf("2.0", new MxfEntityData { Name = "W1", ObjectType = TraceObjectType.Wall, EntityInformation = new WallImportArgs() });
            string notMxf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mxf");
            File.WriteAllText(notMxf, "W1;wall;5.5");
            try
            {
                Assert.Empty(Import(later, out _).Entities);
                Assert.Throws<InvalidDataException>(() => Import(notMxf, out _));
            }
            finally
            {
                File.Delete(later);
                File.Delete(notMxf);
            }
        }
    }
}
