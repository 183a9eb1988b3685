namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Section values of a steel member.
    /// </summary>
    public interface ISteelProperties : IDesignValues
    {
    }
}
