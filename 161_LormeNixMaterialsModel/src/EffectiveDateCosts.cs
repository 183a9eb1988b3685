namespace LormeNix.Materials.Model
{
    /// <summary>
    /// All costs under one effective date, as its provider loads them.
    /// </summary>
    public class EffectiveDateCosts
    {
    }
}
