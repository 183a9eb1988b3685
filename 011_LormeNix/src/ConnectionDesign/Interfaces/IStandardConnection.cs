namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// A standard connection, matched to an engineered connection (StandardConnection, part 130). Callers
    /// cast it to that class to read it.
    /// </summary>
    public interface IStandardConnection
    {
    }
}
