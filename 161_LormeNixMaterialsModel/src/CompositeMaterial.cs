namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A composite material (built from members), as its provider reads and stores it.
    /// </summary>
    public class CompositeMaterial
    {
    }
}
