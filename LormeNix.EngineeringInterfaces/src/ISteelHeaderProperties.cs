namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a steel header.
    /// </summary>
    public interface ISteelHeaderProperties : IDesignValues
    {
    }
}
