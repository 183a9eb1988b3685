namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The row and spacing limits of a nail in one member thickness.
    /// </summary>
    public interface INailPropertyValues : IFastenerPropertyValues
    {
    }
}
