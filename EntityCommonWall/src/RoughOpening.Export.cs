namespace Daldaren.Entity
{
    /// <summary>The rough opening gives its hole to the IFC and MCAD exports of its opening.</summary>
    public partial class RoughOpening : Daldaren.ServiceInterfaces.IFCExporter.IRoughWallOpeningHole
    {
    }
}
