namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a longest length.
    /// </summary>
    public interface IHasMaxLength
    {
        float MaxLength { get; }
    }
}
