namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The display properties a CAD entity hands to the property grid and takes back from it
    /// (part 308's DisplayCADBaseProperties; part 193's CAD linears).
    /// </summary>
    public interface ICadDisplayProperties
    {
    }
}
