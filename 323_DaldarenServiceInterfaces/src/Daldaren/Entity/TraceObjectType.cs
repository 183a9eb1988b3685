namespace Daldaren.Entity
{
    /// <summary>
    /// The kind of MXF object a 3D trace stands for: the kinds of import data an MXF file's
    /// entities carry (MxfImporter.dll reads them; Daldaren.ServiceInterfaces.Importing).
    /// </summary>
    public enum TraceObjectType
    {
        Wall,
        Opening,
        Plane,
        FloorContainer
    }
}
