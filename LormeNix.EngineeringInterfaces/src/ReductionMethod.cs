namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// How a wall strip bracing capacity is reduced above its height limit.
    /// </summary>
    public enum ReductionMethod
    {
        None,
    }
}
