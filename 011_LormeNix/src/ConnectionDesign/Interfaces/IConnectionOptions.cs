namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// Design options of butt or cross connections (ConnectionOptions, part 130). Callers cast it to that
    /// class to read or edit it.
    /// </summary>
    public interface IConnectionOptions
    {
    }
}
