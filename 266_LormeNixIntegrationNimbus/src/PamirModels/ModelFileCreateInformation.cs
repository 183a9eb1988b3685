/*
 * Data for creating a model file: its name, its external path and whether to auto-reference it.
 * The extension always comes from FileUtilities.ZipExtensionNoDot, and the values are fixed once
 * the internal constructor sets them.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;
using LormeNix.Integration.Nimbus.Utilities;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class ModelFileCreateInformation : IModelFileCreateInformation
    {
        internal ModelFileCreateInformation(string name, string externalFilePath, bool autoReference)
        {
            Name = name;
            ExternalFilePath = externalFilePath;
            AutoReference = autoReference;
        }

        public bool AutoReference { get; private set; }

        public string Name { get; private set; }

        public string ExternalFilePath { get; private set; }

        public string Extension => FileUtilities.ZipExtensionNoDot;
    }
}
