namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Unit shear capacities and apparent shear stiffness of a diaphragm assembly, for load case 1 and cases 2 to 6.
    /// </summary>
    public interface IDiaphragmAssemblyProperties : IDesignValues
    {
    }
}
