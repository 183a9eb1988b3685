namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Unit shear capacities and apparent shear stiffness of a diaphragm assembly, for load case 1 and cases 2 to 6.
    /// </summary>
    public interface IDiaphragmAssemblyProperties : IDesignValues
    {
        float Case1Vn { get; }

        float Case1Ga { get; }

        float Case2_6Vn { get; }

        float Case2_6Ga { get; }
    }
}
