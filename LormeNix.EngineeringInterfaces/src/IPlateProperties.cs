namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a connector plate series.
    /// </summary>
    public interface IPlateProperties : IDesignValues
    {
    }
}
