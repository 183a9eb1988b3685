namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A rectangular material, which may be turned on its side.
    /// </summary>
    public interface IRectangular : IHasDepth, IHasWidth, IHasNominals, IHasTreatment, IHasGrade, IHasDensity, IHasCondition, IHasMaxLength
    {
        bool CanBeRotated { get; }
    }
}
