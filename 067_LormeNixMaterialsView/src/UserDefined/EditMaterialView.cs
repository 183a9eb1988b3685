namespace LormeNix.Materials.View.UserDefined.Material
{
    /// <summary>
    /// The property name rule (Rules/PropertyNameUniqueValidationRule.cs) imports this type's
    /// members and calls none of them. This holder only lets the using compile.
    /// </summary>
    public static class EditMaterialView
    {
    }
}
