namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A consider group of a block, as its provider reads and stores it.
    /// </summary>
    public class ConsiderGroup
    {
    }
}
