namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// A unit base of costing (per piece, per length, per area…), as the unit base provider of
    /// the material records (part 161) reads and stores it.
    /// </summary>
    public class UnitBase
    {
    }
}
