namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Unit shear capacities and apparent shear stiffness of a diaphragm assembly, for load case 1 and cases 2 to 6.
    /// </summary>
    public interface IDiaphragmAssemblyProperties : IDesignValues
    {
        // Apparent shear stiffness Ga and unit shear capacity vn, for load case 1 and cases 2 to
        // 6, in the suite's units (read by the Daldaren materials, part 328).
        float Case1Ga { get; }
        float Case1Vn { get; }
        float Case2_6Ga { get; }
        float Case2_6Vn { get; }
    }
}
