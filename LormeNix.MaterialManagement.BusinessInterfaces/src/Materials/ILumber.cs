namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A dimensional lumber.
    /// </summary>
    public interface ILumber : IWoodMaterial
    {
        string SpeciesLongName { get; }
    }
}
