namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined material made of other materials.
    /// </summary>
    public interface IUserdefinedComposite : IUserdefinedMaterial
    {
        IUserdefinedComposite MakeCopy();
    }
}
