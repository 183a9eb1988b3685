namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The group of a column cap or base; the values are those of the catalogue's ColumnCapAndBaseGroupType.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum ColumnCapAndBaseGroupEnum
    {
        None,
        PostBase,
        PostCap,
        ColumnBase,
        CompositePostBase,
        PostAnchor,
        ColumnCap,
        LallyColumnCap,
        WestPostAnchor,
    }
}
