namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The row and spacing limits of a screw in one member thickness.
    /// </summary>
    public interface IScrewPropertyValues : IFastenerPropertyValues
    {
    }
}
