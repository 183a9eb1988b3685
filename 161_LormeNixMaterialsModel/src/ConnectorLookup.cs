namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The connector mapping of the catalogue, as the data provider reads it.
    /// </summary>
    public class ConnectorLookup
    {
    }
}
