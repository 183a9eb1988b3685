namespace LormeNix.ProductionShared.DataTransferObjects
{
    /// <summary>
    /// Production types of wood members that no entity member type names; the job conversion
    /// (part 287) sends story poles as stripping.
    /// </summary>
    public enum WoodMemberType
    {
        Stripping
    }
}
