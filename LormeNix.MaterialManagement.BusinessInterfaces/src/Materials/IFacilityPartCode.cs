namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A part code of a material, for one facility or system-wide.
    /// </summary>
    public interface IFacilityPartCode
    {
        // What the older materials API (part 079) reads: the material's entry and the code.
        IFacilityBlockPartCode MaterialBlock { get; }

        IFacilityPartCodeValue PartCode { get; }
    }
}
