namespace LormeNix.Materials.Model
{
    /// <summary>
    /// An effective date of a cost category, as its provider reads and stores it.
    /// </summary>
    public class EffectiveDate
    {
    }
}
