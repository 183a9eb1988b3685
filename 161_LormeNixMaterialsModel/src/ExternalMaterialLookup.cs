namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The external material mapping of the catalogue, as the data provider reads it.
    /// </summary>
    public class ExternalMaterialLookup
    {
    }
}
