namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The product of a roll material; the values are those of the catalogue's RollProductType.
    /// </summary>
    public enum RollProductTypeEnum
    {
        None,
        Tape,
    }
}
