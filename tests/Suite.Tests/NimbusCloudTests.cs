extern alias nimbus;

using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BelvoDex.Gateways.Designer.Client.Common;
using nimbus::LormeNix.Integration.Nimbus;
using nimbus::LormeNix.Integration.Nimbus.Utilities;
using nimbus::LormeNix.Integration.Nimbus.Utilities.FileSystem;
using Xunit;

namespace Suite.Tests
{
    // Part 266: the cloud facade against the loopback stand-in of the cloud API, and the model archive.
    public class NimbusCloudTests : IClassFixture<BelvoDexApiFixture>
    {
        private readonly BelvoDexApiFixture _api;

        public NimbusCloudTests(BelvoDexApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void CloudSignIn_TheAccountSignsInAndListsItsClients_AWrongPasswordGivesFalseAndNoClients()
        {
            var exporter = CloudExporterFactory.Create(_api.Uri, BelvoDexApiFixture.Email, BelvoDexApiFixture.Password);
            Assert.True(exporter.Login().Result);
            var clients = exporter.GetClients().Result;
            Assert.Equal(new[] { "Acme:1", "Bolt:2" }, clients.Select(c => c.Name + ":" + c.Id).ToArray());

            var refused = CloudExporterFactory.Create(_api.Uri, BelvoDexApiFixture.Email, "guess");
            Assert.False(refused.Login().Result);
            Assert.Empty(refused.GetClients().Result);
        }

        [Fact]
        public void Archive_ZipsTheModelAndClearsItsFolderExceptIgnoredFiles_AMissingFileGivesFalse()
        {
            string root = Path.Combine(Path.GetTempPath(), "nimbus-archive-" + Guid.NewGuid().ToString("N"));
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
            try
            {
                string modelFolder = Path.Combine(root, "42");
                Directory.CreateDirectory(Path.Combine(modelFolder, "images"));
                string model = Path.Combine(modelFolder, "Job7.tre");
                File.WriteAllText(model, "model");
                File.WriteAllText(Path.Combine(modelFolder, "Job7.lease"), "lease");
                var manager = new ArchiveManager();

                Assert.True(manager.DeleteFile(new FileInfoWrapper(model), ".lease"));

                string archive = Path.Combine(root, "config", "LormeNix", "Projects", "Archive");
                using (var zip = ZipFile.OpenRead(Path.Combine(archive, "Job7-42.zip")))
                {
                    Assert.Equal(new[] { "Job7.tre" }, zip.Entries.Select(e => e.FullName).ToArray());
                }
                Assert.Equal(new[] { "Job7.lease" }, Directory.GetFileSystemEntries(modelFolder).Select(Path.GetFileName).ToArray());

                // The same model archived again takes the next free name.
                File.WriteAllText(model, "model again");
                Assert.True(manager.DeleteFile(new FileInfoWrapper(model)));
                Assert.True(File.Exists(Path.Combine(archive, "Job7-42 - (1).zip")));
                Assert.Empty(Directory.GetFileSystemEntries(modelFolder));

                Assert.False(manager.DeleteFile(new FileInfoWrapper(Path.Combine(modelFolder, "Gone.tre"))));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
                if (Directory.Exists(root))
                    Directory.Delete(root, true);
            }
        }

        // A downloaded archive whose model file is named otherwise is unpacked under the archive's name.
        [Fact]
        public void Extract_NamesTheModelAfterItsArchive()
        {
            string folder = Path.Combine(Path.GetTempPath(), "nimbus-extract-" + Guid.NewGuid().ToString("N"));
            try
            {
                var zip = new MemoryStream();
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                using (var writer = new StreamWriter(archive.CreateEntry("Other.mmdl").Open()))
                    writer.Write("model");
                var download = new TemporaryFileConfig<ModelFileMetaData>("Job7.zip", zip.ToArray(), new ModelFileMetaData("", 1, true, ""));

                Assert.Equal(Path.Combine(folder, "Job7.mmdl"), new FileUtilities().Extract(download, folder));
                Assert.Equal(new[] { "Job7.mmdl" }, Directory.GetFiles(folder).Select(Path.GetFileName).ToArray());
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
