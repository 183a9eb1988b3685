/*
 * Lumber combines wood, member and rectangular traits with nominal, manufacture and design
 * dimensions, species, series and design usage, and adds the full species name.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface ILumber : IWoodMaterial, IMemberMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasNominals, IHasManufactureDimensions, IHasDesignDimensions, IHasSpecies, IRectangular, IHasTreatment, IHasGrade, IHasDensity, IHasCondition, IHasMaxLength, IHasSize, IHasSeries, IHasDesignUsage
    {
        string SpeciesName { get; }
    }
}
