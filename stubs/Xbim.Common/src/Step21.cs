// Stand-in for Xbim.Common's file header and schema names (xBIM toolkit), which no registry
// serves: what the IFC export (part 035) sets and names.
namespace Xbim.Common.Step21
{
    public enum XbimSchemaVersion
    {
        Ifc4
    }

    /// <summary>
    /// The header of a saved model file.
    /// </summary>
    public class StepFileHeader
    {
        public StepFileName FileName { get; } = new StepFileName();
    }

    /// <summary>
    /// The header's file name section: the program that wrote the file.
    /// </summary>
    public class StepFileName
    {
        public string OriginatingSystem { get; set; }

        public string PreprocessorVersion { get; set; }
    }
}

namespace Xbim.IO
{
    /// <summary>
    /// The formats a model is saved in.
    /// </summary>
    public enum StorageType
    {
        Ifc
    }

    /// <summary>
    /// Where a model keeps its instances.
    /// </summary>
    public enum XbimStoreType
    {
        InMemoryModel
    }
}
