namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A part code of a facility with its material, as the facility provider reads it.
    /// </summary>
    public class PartCodeAll
    {
    }
}
