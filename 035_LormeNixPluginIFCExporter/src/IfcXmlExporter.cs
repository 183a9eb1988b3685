using Xbim.IO;

namespace LormeNix.Plugin.IFCExporter
{
    /// <summary>
    /// The IFC export written as ifcXML (part 062's export of a file named *.ifcxml).
    /// </summary>
    public class IfcXmlExporter : IFCExporter
    {
        protected override StorageType IfcFileType => StorageType.IfcXml;
    }
}
