namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A member of a composite material.
    /// </summary>
    public interface ICompositeMemberItem
    {
    }
}
