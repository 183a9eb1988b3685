/*
 * Declares the hook that attaches export properties from IFCExportArgs to an IFC object.
 */
using Daldaren.ServiceInterfaces.IFCExporter;
using Xbim.Ifc4.Interfaces;

namespace LormeNix.Plugin.IFCExporter.Interfaces
{
    public interface IIFCPropertyExportFactory
    {
        void AddIFCExportProperties(IIfcObject obj, IFCExportArgs args);
    }
}
