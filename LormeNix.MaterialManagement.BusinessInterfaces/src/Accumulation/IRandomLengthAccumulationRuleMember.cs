namespace LormeNix.MaterialManagement.BusinessInterfaces.Accumulation
{
    /// <summary>
    /// A length of a random length accumulation rule with its share.
    /// </summary>
    public interface IRandomLengthAccumulationRuleMember
    {
    }
}
