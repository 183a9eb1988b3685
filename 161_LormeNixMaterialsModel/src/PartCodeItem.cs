namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A part code item, as its provider reads and stores it.
    /// </summary>
    public class PartCodeItem
    {
    }
}
