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

        public StepFileSchema FileSchema { get; } = new StepFileSchema();

        public StepFileDescription FileDescription { get; } = new StepFileDescription();

        /// <summary>The program that wrote the file (FILE_NAME's originating system).</summary>
        public string CreatingApplication
        {
            get { return FileName.OriginatingSystem; }
        }

        public string TimeStamp
        {
            get { return FileName.TimeStamp; }
        }
    }

    public class StepFileSchema
    {
        public System.Collections.Generic.List<string> Schemas { get; } = new System.Collections.Generic.List<string>();
    }

    public class StepFileDescription
    {
        public System.Collections.Generic.List<string> Description { get; } = new System.Collections.Generic.List<string>();
    }

    /// <summary>
    /// The header's file name section: the program that wrote the file.
    /// </summary>
    public class StepFileName
    {
        public string OriginatingSystem { get; set; }

        public string PreprocessorVersion { get; set; }

        public string TimeStamp { get; set; }
    }
}

namespace Xbim.IO
{
    /// <summary>
    /// The formats a model is saved in.
    /// </summary>
    public enum StorageType
    {
        Ifc,
        IfcXml
    }

    /// <summary>
    /// Where a model keeps its instances.
    /// </summary>
    public enum XbimStoreType
    {
        InMemoryModel
    }

    public enum XbimDBAccess
    {
        Read,
        ReadWrite,
        Exclusive
    }
}
