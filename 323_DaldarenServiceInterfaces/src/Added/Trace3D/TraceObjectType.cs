namespace Daldaren.Entity
{
    /// <summary>
    /// The kind of MXF object a 3D trace stands for. No file of the suite names a kind: the kinds
    /// are the MXF importer's (MxfImporter.dll, not written yet), which adds them here.
    /// </summary>
    public enum TraceObjectType
    {
    }
}
