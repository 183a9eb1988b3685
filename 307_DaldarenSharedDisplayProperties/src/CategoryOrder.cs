namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The order of the beam grids' categories.
    /// </summary>
    public enum CategoryOrder : ushort
    {
        General,
        Templates
    }
}
