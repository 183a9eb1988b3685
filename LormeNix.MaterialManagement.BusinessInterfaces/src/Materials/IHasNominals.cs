namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with nominal sizes.
    /// </summary>
    public interface IHasNominals
    {
        float NominalWidth { get; }

        float NominalDepth { get; }
    }
}
