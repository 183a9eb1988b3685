namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// How an engineered wood product is laid in a member.
    /// </summary>
    public enum OrientationTypeEnum
    {
        Horizontal,
    }
}
