namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The side of a connector a fastener is driven from; the values are those of the catalogue's
    /// FixingSideType.
    /// </summary>
    public enum SideEnum
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
        Front,
    }
}
