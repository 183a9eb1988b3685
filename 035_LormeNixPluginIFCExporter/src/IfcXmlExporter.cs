using Daldaren.LocalizedStrings;
using Xbim.IO;

namespace LormeNix.Plugin.IFCExporter
{
    /// <summary>
    /// The IFC export written as ifcXML (part 062's export of a file named *.ifcxml).
    /// </summary>
    public class IfcXmlExporter : IFCExporter
    {
        protected override StorageType IfcFileType => StorageType.IfcXml;

        public override string SupportedFileExtension => Strings.Text(Strings.ID.IFCXmlExten);

        public override string FileTypeDescription => Strings.Text(Strings.ID.IFCXmlSName);
    }
}
