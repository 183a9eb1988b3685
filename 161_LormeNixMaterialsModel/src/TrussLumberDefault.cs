namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A truss lumber default, as its provider reads and stores it.
    /// </summary>
    public class TrussLumberDefault
    {
    }
}
