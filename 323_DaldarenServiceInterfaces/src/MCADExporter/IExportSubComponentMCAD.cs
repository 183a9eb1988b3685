using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces.MCADExporter
{
    /// <summary>
    /// A component inside a wall (a wood wall component, a lifting point) that exports itself to MCAD
    /// as a part of its wall: the wall's export adds what each one gives.
    /// </summary>
    public interface IExportSubComponentMCAD
    {
        WallComponentMCADExportArgs GetMCADExportArgs(Transform3D parentTransform);
    }
}
