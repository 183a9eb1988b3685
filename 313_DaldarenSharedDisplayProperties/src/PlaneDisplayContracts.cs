namespace Daldaren.Shared.DisplayProperties
{
    using Daldaren.Materials;
    using LormeNix.Defaults;

    /// <summary>
    /// A grid whose non-design materials (sheathing, battens) can be swapped for another of the
    /// same category (the roof material grid).
    /// </summary>
    public interface IMaterialSubstitutionDisplayProperties
    {
        MaterialSelectionBase GetMaterialSelectionSubstitution(MaterialApplicationCategory applicationCategory);

        void SetMaterialSelectionSubstitution(MaterialSelectionBase newMaterial);
    }

    /// <summary>
    /// A roof plane's grid that gives a copy of itself with its heel and overhang details set to
    /// another overhang, vertical offset and heel reduction (the roof analysis planes).
    /// </summary>
    public interface IDisplayPropertiesPlaneRoofBase
    {
        IDisplayPropertiesPlaneRoofBase CreateNewInstance(OverhangTypes overhangType, float verticalOffset, HeelReductionMethod heelReductionType);
    }
}
