namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The order of a substitution rule, as its provider reads and stores it.
    /// </summary>
    public class SubstitutionOrder
    {
    }
}
