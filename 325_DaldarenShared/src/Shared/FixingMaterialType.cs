namespace Shared
{
    /// <summary>
    /// The kinds of fixing material (no part declares it; part 200 names it Shared.FixingMaterialType
    /// and passes its value as the fixing product's quantity, so a fixing counts once).
    /// </summary>
    public enum FixingMaterialType
    {
        FixingMaterial = 1
    }
}
