namespace Daldaren.Shared.Family
{
    /// <summary>
    /// The names of the entity families (FamilyType) that a line's display switch names when its slave
    /// lines belong to another family's enumeration (SlaveLineIDs).
    /// </summary>
    public static class Family
    {
        public const string RoofAccessories = "RoofAccessories";
    }
}
