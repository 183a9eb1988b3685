namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A member of a composite material, as its provider reads and stores it.
    /// </summary>
    public class CompositeMember
    {
    }
}
