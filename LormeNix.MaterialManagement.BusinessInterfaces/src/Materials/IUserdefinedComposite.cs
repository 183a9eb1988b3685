namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined material made of other materials.
    /// </summary>
    public interface IUserdefinedComposite : IUserdefinedMaterial
    {
        IUserdefinedComposite MakeCopy();

        /// <summary>
        /// Whether the composite has configurations (the add materials screen, part 182, asks
        /// before it offers them); the user-defined composite (part 158) holds it.
        /// </summary>
        bool HasCompositeConfigurations { get; }
    }
}
