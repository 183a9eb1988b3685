using System;
using System.IO;
using System.Text;
using SharpShell.SharpInfoTipHandler;
using Xunit;

namespace Suite.Tests
{
    public class FolderInfoTipTests
    {
        static string WriteModelFile(byte[] content)
        {
            var path = Path.Combine(Path.GetTempPath(), "tip-" + Guid.NewGuid().ToString("N") + ".mmdl");
            File.WriteAllBytes(path, content);
            return path;
        }

        static byte[] ModelHeader(string region, char jobStyle, params byte[] version)
        {
            var data = new byte[60];
            Encoding.ASCII.GetBytes(region + jobStyle).CopyTo(data, 46);
            version.CopyTo(data, 49);
            return data;
        }

        static string InfoTip(string path)
        {
            return new FolderInfoTipHandler.FolderInfoTipHandler().GetInfoTip(path, RequestedInfoType.InfoTip, false);
        }

        [Fact]
        public void ModelFileHeaderGivesTypeVersionAndRegion()
        {
            var path = WriteModelFile(ModelHeader("NA", 'E', 5, 1, 0, 2));

            var lines = InfoTip(path).Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal("Type: Sapphire Model with Truss Design", lines[0]);
            Assert.Equal(" Version = 5.1.0.2", lines[1]);
            Assert.Equal(" Region = NA", lines[2]);
            Assert.Equal(" Size: 60 Bytes", lines[3]);
        }

        [Fact]
        public void ShortOrMissingFileGivesNoTip()
        {
            Assert.Equal("", InfoTip(WriteModelFile(new byte[10])));
            Assert.Equal("", InfoTip(Path.Combine(Path.GetTempPath(), "no-such-" + Guid.NewGuid().ToString("N") + ".mmdl")));
        }

        [Fact]
        public void UnknownJobStyleReadsAsPlainModel()
        {
            Assert.StartsWith("Type: MiveLor Model" + Environment.NewLine, InfoTip(WriteModelFile(ModelHeader("NA", 'B', 1, 0, 0, 0))));
            Assert.StartsWith("Type: Sapphire Model" + Environment.NewLine, InfoTip(WriteModelFile(ModelHeader("CA", 'Z', 1, 0, 0, 0))));
        }
    }
}
