namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A substitution group of a block, as its provider reads and stores it.
    /// </summary>
    public class SubstitutionGroup
    {
    }
}
