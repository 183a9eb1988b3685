namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a length.
    /// </summary>
    public interface IHasLength
    {
        float Length { get; }
    }
}
