/*
 * Data for exporting a model file: its name, zipped bytes, external path and revision, with the
 * extension taken from FileUtilities.ZipExtensionNoDot. The internal constructor sets every value
 * once, and the byte array reference is stored as passed.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;
using LormeNix.Integration.Nimbus.Utilities;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class ModelFileExportInformation : IModelFileExportInformation
    {
        internal ModelFileExportInformation(string name, byte[] contents, string externalFilePath, long revision)
        {
            Name = name;
            Contents = contents;
            ExternalFilePath = externalFilePath;
            Revision = revision;
        }

        public byte[] Contents { get; private set; }

        public string Name { get; private set; }

        public string ExternalFilePath { get; private set; }

        public long Revision { get; private set; }

        public string Extension => FileUtilities.ZipExtensionNoDot;
    }
}
