namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined receptacle.
    /// </summary>
    public interface IUserDefinedReceptacle : IUserdefinedMaterial
    {
    }
}
