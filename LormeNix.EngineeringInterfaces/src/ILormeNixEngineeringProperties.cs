using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The engineering properties of LormeNix's own products, where the engineering properties in
    /// use provide them: the design values of shear wall sheathing and of diaphragm assemblies,
    /// which the Daldaren materials (part 328) read when present.
    /// </summary>
    public interface ILormeNixEngineeringProperties
    {
        IShearWallWoodProperties GetShearWallWoodProperties(IShearWallWood material);

        IDiaphragmAssemblyProperties GetDiaphragmAssemblyProperties(IDiaphragmAssembly material);
    }

    /// <summary>
    /// The design values of a shear wall sheathing, in the suite's units (mass per length and
    /// length).
    /// </summary>
    public interface IShearWallWoodProperties
    {
        float UnitShear { get; }
        float MinFastenerPenetration { get; }
        float UnblockedAdjustmentFactor { get; }
        float ShearModulus { get; }
    }
}
