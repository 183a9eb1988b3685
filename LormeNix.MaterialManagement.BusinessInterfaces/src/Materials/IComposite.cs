namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material made of other materials.
    /// </summary>
    public interface IComposite : IMaterial
    {
        System.Collections.Generic.IEnumerable<ICompositeMemberItem> CompositeMembers { get; }
    }
}
