namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// Relationship of an element to another element.
    /// </summary>
    public enum ElementRelationship
    {
        /// <summary>
        /// Values are explicit, so the numbers stay fixed if members are reordered.
        /// </summary>
        Child = 0,
        Sibling = 1,
        Parent = 2
    }
}
