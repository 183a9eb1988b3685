namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A rule of a substitution group, as its provider reads and stores it.
    /// </summary>
    public class SubstitutionRule
    {
    }
}
