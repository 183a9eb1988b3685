/*
 * A read-only species abbreviation; ILumber adds the full species name.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasSpecies
    {
        string SpeciesAbbr { get; }
    }
}
