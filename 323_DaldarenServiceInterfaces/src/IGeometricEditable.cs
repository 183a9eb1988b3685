namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A marker: an entity whose geometry the user edits in place (a subassembly template's
    /// entities).
    /// </summary>
    public interface IGeometricEditable
    {
    }
}
