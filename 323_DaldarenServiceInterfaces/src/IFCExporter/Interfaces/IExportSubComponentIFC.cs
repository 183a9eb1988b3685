using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;

namespace Daldaren.ServiceInterfaces.IFCExporter.Interfaces
{
    /// <summary>
    /// A component inside a wall (a wood wall component, an opening assembly) that exports itself to
    /// IFC as a part of its wall: the wall component's export collects what each one gives.
    /// </summary>
    public interface IExportSubComponentIFC
    {
        WallComponentIFCExportArgs GetIFCExportArgs(Transform3D parentTransform, IFCLOD lod);
    }
}
