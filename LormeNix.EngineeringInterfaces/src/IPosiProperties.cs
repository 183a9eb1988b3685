namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a metal web.
    /// </summary>
    public interface IPosiProperties : IDesignValues
    {
    }
}
